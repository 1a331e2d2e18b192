/*
 * Runs the clean-field boost from selection to effect. Activate places the indicator on a preset
 * cell or a random one, and enables the yes button only if that cell can be cleaned; FieldChoose
 * moves the indicator. Execute hides the frame, plays the animation and holds the view locker
 * until the animation callback cleans the cell. Init must be called before Activate so the cleaner
 * has its behaviours.
 */
using System.Collections.Generic;
using Welnevan.View;
using Welnevan.Model;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.Controller.Boost.CleanField;

namespace Welnevan.Controller.Services.Game.Controller.Boost
{
	public class CleanFieldBoostExecutor : IBoostExecutor, Destroyable, Initializable
	{
		/// <summary>
		/// Sentinel x that means no preset position; Activate then picks a random cell.
		/// </summary>
		public const int randomBoostPosition = -1;
		
		private readonly List<Utils.Point> DesiredPositions = new List<Utils.Point>();
		private readonly List<Utils.Point> EmptyPositions = new List<Utils.Point>();
		private readonly IBoardModel Model;
		private readonly View.IBoardView View;
		
		public CleanFieldBoostExecutor(IBoardModel model, View.IBoardView view)
		{
			Model = model;
			View = view;
			
			DefaultBoostPosition = new Utils.Point(randomBoostPosition, -1);
			
			Cleaner = new CleanFieldCleaner(model, view);
			Spawner = new CleanFieldSpawner(view);
			Indicator = new CleanFieldIndicator(model, view);
		}
		
		public BoostType Type { get { return BoostType.CLEAN; } }
		
		public ICleanFieldSpawner Spawner { get; set; }
		
		public ICleanFieldCleaner Cleaner { get; set; }
		
		public ICleanFieldIndicator Indicator { get; set; }
		
		public Utils.Point DefaultBoostPosition { get; set; }
		
		public void Init()
		{
			Cleaner.Init();
		}
		
		public void Activate()
		{
			Indicator.Update(DefaultBoostPosition.x != randomBoostPosition ? DefaultBoostPosition : FindRandomExecutablePosition());
			// Resets the preset so it applies to one activation only.
			DefaultBoostPosition = new Utils.Point(randomBoostPosition, -1);
			View.GuiView.BoostPanel.BoostUsePanel.SetYesButtonState(Cleaner.CanClean(Indicator.Point));
		}
		
		public void Execute()
		{
			View.AudioService.PlayOnly("field_clear");
			
			// Destroy only returns the frame to the pool; Indicator.Point keeps the chosen cell,
			// which Spawn and the animation callback still read.
			Indicator.Destroy();
			
			Model.EventService.PlayerInput(PlayerInputType.BOOST);
			Model.MoveController.ResetDirection();
			
			Spawner.Spawn(Indicator.Point, OnBoostAnimationEnded);
			View.Locker.Increase();
		}
		
		public void FieldChoose(Utils.Point point)
		{
			// Choosing the current cell again does nothing.
			if (point != Indicator.Point)
			{
				Indicator.Update(point);
				View.GuiView.BoostPanel.BoostUsePanel.SetYesButtonState(Cleaner.CanClean(Indicator.Point));
			}
		}
		
		public void Cancel()
		{
			Indicator.Destroy();
		}
		
		public void Destroy()
		{
			Indicator.Destroy();
		}
		
		/// <summary>
		/// Prefers cells that CanClean accepts and otherwise picks any existing tile; with 3
		/// cleanable tiles and 40 others, one of the 3 is always chosen.
		/// </summary>
		private Utils.Point FindRandomExecutablePosition()
		{
			DesiredPositions.Clear();
			EmptyPositions.Clear();
			
			for (int x = 0; x < Model.Dimension.x; x++)
			{
				for (int y = 0; y < Model.Dimension.y; y++)
				{
					var tile = Model.GetTile(x, y);
					
					if (tile == null)
					{
						continue;
					}
					
					if (Cleaner.CanClean(tile.Position))
					{
						DesiredPositions.Add(tile.Position);
					}
					else
					{
						EmptyPositions.Add(tile.Position);
					}
				}
			}
			
			return DesiredPositions.Count > 0 ? DesiredPositions[UnityEngine.Random.Range(0, DesiredPositions.Count)] : EmptyPositions[UnityEngine.Random.Range(0, EmptyPositions.Count)];
		}
		
		private void OnBoostAnimationEnded()
		{
			Cleaner.Clean(Indicator.Point);
			View.Locker.Decrease();
		}
	}
}
