/*
 * Flies the target sprite from half a field below a tile's position to half a field below the GUI
 * target, one animation per call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public class WreckFlyAnimationController : AbstractFlyAnimationController
    {
        private readonly Vector3 targetPositionModifier;

        public WreckFlyAnimationController(IBoardView view, IBoardModel model) : base(view, model)
        {
            // Computed once from the field size; with a field size of 2 the modifier is (0, -1,
            // 0), lowering both the start and the destination by 1.
            targetPositionModifier = new Vector3(0, -View.PositionProvider.GetFieldSize() / 2, 0);
        }

        protected override Vector3 TargetPositionOffset()
        {
            return targetPositionModifier;
        }

        public override void Animate(Point position)
        {
            Vector2 pos = View.PositionProvider.GetPosition(position);
            pos.y += targetPositionModifier.y;
            Animate(pos);
        }
    }
}
