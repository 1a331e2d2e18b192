/*
 * Supplies idle animation settings for target fields: a fixed duration, a fixed offset, and an
 * animation that the base class's GetAnimationByDirection picks from each field's direction.
 * Destroy has nothing to release.
 */
using System;
using Welnevan.View;
using Welnevan.Model;
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller.IdleTarget
{
	public class TrainIdleAnimationController : AbstractIdleAnimationController, IIdleAnimationController, Updatable, Destroyable
	{
		public TrainIdleAnimationController(IBoardModel model) : base(model) {}

		public override Predicate<IFieldModel> Predicate()
        {
            return field => field.IsTypeOf(FIELDS.Target);
        }

		public override float GetAnimationDuration()
		{
			return 0.767f;
		}

		public override float GetAnimationOffset()
		{
			return 5f;
		}

		public override int GetAnimation(IFieldModel field)
		{
			return GetAnimationByDirection(field.Direction);
		}
		
		public void Destroy()
		{
		}
	}
}
