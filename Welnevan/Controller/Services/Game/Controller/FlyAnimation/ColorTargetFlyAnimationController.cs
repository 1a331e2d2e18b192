using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    /// <summary>
    /// The same y offset is applied to the start point and to the fly target.
    /// </summary>
    public class ColorTargetFlyAnimationController : AbstractFlyAnimationController
    {
        private readonly Vector3 targetPositionModifier;

        public ColorTargetFlyAnimationController(IBoardView view, IBoardModel model) : base(view, model)
        {
        }

        protected override Vector3 TargetPositionOffset()
        {
            return targetPositionModifier;
        }

        public override void Animate(Point position)
        {
            Vector2 pos = View.PositionProvider.GetPosition(position);
            // Only the y part of the offset moves the start point.
            pos.y += targetPositionModifier.y;
            
            Animate(pos);
        }
    }
}
