/*
 * Supplies idle-animation settings for board fields of type Target: the same predicate as the
 * ambulance variant, a duration of 2.267, an offset of 5, and always the IDLE hash. The shared
 * base class, built on the board model, consumes these values.
 */
using System;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.IdleTarget
{
    public class WreckIdleAnimationController : AbstractIdleAnimationController, IIdleAnimationController
    {
        public WreckIdleAnimationController(IBoardModel model) : base(model)
        {
        }

        public override Predicate<IFieldModel> Predicate()
        {
            return (field => field.IsTypeOf(FIELDS.Target));
        }

        public override float GetAnimationDuration()
        {
            return 2.267f;
        }
        
        public override float GetAnimationOffset()
        {
            return 5;
        }

        /// <summary>
        /// The field argument is ignored, so every matching field plays the same clip whatever its
        /// direction.
        /// </summary>
        public override int GetAnimation(IFieldModel field)
        {
            return AnimationHashes.IDLE;
        }

        public void Destroy()
        {}
    }
}
