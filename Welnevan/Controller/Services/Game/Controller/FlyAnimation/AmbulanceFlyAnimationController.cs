/*
 * Flies the target sprite from the given tile's position to the GUI target with no extra offset,
 * one animation per call and without queueing; the base class updates progress when the sprite
 * arrives.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public class AmbulanceFlyAnimationController : AbstractFlyAnimationController
    {
        public AmbulanceFlyAnimationController(IBoardView view, IBoardModel model) : base(view, model)
        {
        }

        protected override Vector3 TargetPositionOffset()
        {
            return Vector3.zero;
        }

        public override void Animate(Point position)
        {
            Animate(View.PositionProvider.GetPosition(position));
        }
    }
}
