/*
 * Supplies idle-animation settings for board fields of type Target: a predicate selecting those
 * fields, a fixed duration of 1.7 and offset of 4, and an animation chosen from each field's
 * direction. The base class, built on the board model, consumes these values.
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
    public class AmbulanceIdleAnimationController : AbstractIdleAnimationController, IIdleAnimationController
    {
        public AmbulanceIdleAnimationController(IBoardModel model) : base(model)
        {
        }

        public override Predicate<IFieldModel> Predicate()
        {
            return (field => field.IsTypeOf(FIELDS.Target));
        }

        public override float GetAnimationDuration()
        {
            return 1.7f;
        }
        
        public override float GetAnimationOffset()
        {
            return 4;
        }

        /// <summary>
        /// The animation hash depends on the field's current Direction, so a rotated target picks a
        /// different clip.
        /// </summary>
        public override int GetAnimation(IFieldModel field)
        {
            return GetAnimationByDirection(field.Direction);
        }

        public void Destroy()
        {}
    }
}
