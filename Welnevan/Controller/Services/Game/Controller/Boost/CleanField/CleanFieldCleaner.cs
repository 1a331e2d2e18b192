/*
 * Applies the clean-field boost to one board cell. Init must run before use: it caches the smog,
 * stake and sleep behaviours, and it caches the snow strategy only on snow-target levels. Each Is
 * check returns false while its dependency is null. CanClean and Clean test the same four cases in
 * the same order, so Clean handles a cell through the branch CanClean matched when it enabled the
 * yes button.
 */
using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Controller.Target;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Boost.CleanField
{
	public class CleanFieldCleaner : ICleanFieldCleaner, Initializable
	{
		private readonly IBoardModel Model;
		private readonly IBoardView View;
		
		private ISmogBehaviour SmogBehaviour;
		private IStakeBehaviour StakeBehaviour;
		private ISleepBehaviour SleepBehaviour;
		private ISnowTargetStrategy SnowStrategy;
		
		public CleanFieldCleaner(IBoardModel model, IBoardView view)
		{
			Model = model;
			View = view;
		}
		
		public void Init()
		{
			SmogBehaviour = Model.SpecialController.GetBehaviour<ISmogBehaviour>();
			StakeBehaviour = Model.SpecialController.GetBehaviour<IStakeBehaviour>();
			SleepBehaviour = Model.SpecialController.GetBehaviour<ISleepBehaviour>();
			
			// SnowStrategy stays null on other levels, which turns IsSnow off there.
			if (Model.Data.Target.isSnow())
			{
				SnowStrategy = Model.TargetController.Strategy as ISnowTargetStrategy;
			}
		}
		
		public bool CanClean(Utils.Point point)
		{
			var field = Model.GetField(point.x, point.y);
			var tile = Model.GetTile(point.x, point.y);
			// The order is car, smog, stake, snow, and the first match wins in Clean, so a smog
			// blocker that also carries a stake is treated as smog.
			return IsCar(field) || IsSmog(field) || IsStake(field) || IsSnow(tile);
		}
		
		public void Clean(Utils.Point point)
		{
			var field = Model.GetField(point.x, point.y);
			var tile = Model.GetTile(point.x, point.y);
			
			if (IsCar(field))
			{
				HitField(field);
			}
			else if (IsSmog(field))
			{
				SmogBehaviour.Escape(field);
			}
			else if (IsStake(field))
			{
				StakeBehaviour.DecreaseStake(field, false);
			}
			else if (IsSnow(tile))
			{
				SnowStrategy.Escape(tile);
			}
			
			// Runs even when no branch matched.
			Model.TextController.Refresh();
		}
		
		/// <summary>
		/// Each use strips one layer from a car. Sleep is removed first; otherwise the blocked
		/// state is removed and a BLOCKER score is added. Only a plain car is hit for one point of
		/// damage, with a car-run score popup.
		/// </summary>
		private void HitField(IFieldModel field)
		{
			if (field.HasState(CarStateTypes.SLEEP))
			{
				SleepBehaviour.Remove(field);
			}
			else if (field.HasState(CarStateTypes.BLOCKED))
			{
				field.RemoveStatus(CarStateTypes.BLOCKED);
				Model.ScoreController.Add(ScoreType.BLOCKER);
			}
			else
			{
				Model.ScoreController.AddCarRun();
				View.ShowScoreFx(Model.ScoreController.GetLastCarRun(), CarColorTypes.GetColorFromAsset(field.Asset), View.PositionProvider.GetPosition(field.Position));
				Model.HitField(field, 1);
			}
		}
		
		private bool IsCar(IFieldModel field)
		{
			return field != null && field.IsTypeOf(FIELDS.Car);
		}
		
		private bool IsSnow(ITileModel tile)
		{
			return SnowStrategy != null && tile != null && tile.Target > 0;
		}
		
		private bool IsSmog(IFieldModel field)
		{
			// Smog is recognised by its asset name, compared ignoring case, not by a field type of
			// its own.
			return SmogBehaviour != null && field != null && field.IsTypeOf(FIELDS.Blocker) && string.Equals(field.Asset, "smog/smog.prefab", StringComparison.OrdinalIgnoreCase);
		}
		
		private bool IsStake(IFieldModel field)
		{
			return StakeBehaviour != null && field != null && field.IsTypeOf(FIELDS.Blocker) && field.Stake > 0; 
		}
	}
}
