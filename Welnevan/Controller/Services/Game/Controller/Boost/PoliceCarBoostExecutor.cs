/*
 * Runs the police car boost, which clears a whole line. Activate places the indicator on a preset
 * or random unblocked cell and always enables the yes button. Execute first walks against the
 * indicator's direction to the board edge. From there it walks forward, enqueueing every cell into
 * the cleaner until it leaves the board. It then starts the car animation between those two ends
 * and activates the cleaner. Init must run first so the cleaner is ready.
 */
using System.Collections.Generic;
using Welnevan.View;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.Controller.Boost.PoliceCar;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Boost
{
	public class PoliceCarBoostExecutor : IBoostExecutor, Destroyable, Initializable
	{
		/// <summary>
		/// Sentinel x that means no preset position.
		/// </summary>
		public const int randomBoostPosition = -1;
		
		private readonly IBoardModel Model;
		private readonly View.IBoardView View;
		private readonly List<Utils.Point> Positions = new List<Utils.Point>();
		
		public PoliceCarBoostExecutor(IBoardModel model, View.IBoardView view)
		{
			Model = model;
			View = view;
			
			DefaultBoostPosition = new Utils.Point(randomBoostPosition, -1);
			
			Cleaner = new PoliceCleaner(model, view);
			Spawner = new PoliceSpawner(view);
			Indicator = new PoliceIndicator(model, view);
		}
		
		public BoostType Type { get { return BoostType.POLICE; } }
		
		public IPoliceCleaner Cleaner { get; set; }
		
		public IPoliceSpawner Spawner { get; set; }
		
		public IPoliceIndicator Indicator { get; set; }
		
		public Utils.Point DefaultBoostPosition { get; set; }
		
		public void Init()
		{
			Cleaner.Init();
		}
		
		public void Activate()
		{
			Indicator.Update(DefaultBoostPosition.x != randomBoostPosition ? DefaultBoostPosition : FindRandomExecutablePosition());
			// The preset applies to one activation only.
			DefaultBoostPosition = new Utils.Point(randomBoostPosition, -1);
			View.GuiView.BoostPanel.BoostUsePanel.SetYesButtonState(true);
		}
		
		public void Execute()
		{
			View.AudioService.PlayOnly("line_clear");
			
			Indicator.Destroy();
			
			Model.EventService.PlayerInput(PlayerInputType.BOOST);
			Model.MoveController.ResetDirection();
			
			// Start is the last in-bounds cell reached by stepping opposite to the indicator's
			// direction, so the line always begins at the edge rather than at the chosen cell.
			var start = FindStartPosition(Indicator.Point, DirectionUtils.Invert(Indicator.Direction));
			var end = EnqueueCleanAndReturnFinalPosition(start, Indicator.Direction);
			
			Spawner.Spawn(start, end, Indicator.Direction);
			Cleaner.Activate();
		}
		
		public void FieldChoose(Utils.Point point)
		{
			if (point != Indicator.Point)
			{
				Indicator.Update(point);
				View.GuiView.BoostPanel.BoostUsePanel.SetYesButtonState(true);
			}
		}
		
		public void Cancel()
		{
			Indicator.Destroy();
		}
		
		public void Destroy()
		{
			Cleaner.Destroy();
			Spawner.Destroy();
			Indicator.Destroy();
		}
		
		private Utils.Point EnqueueCleanAndReturnFinalPosition(Utils.Point position, int direction)
		{
			do
			{
				// The do-while enqueues the start cell before the first bounds check; the returned
				// position is the first out-of-bounds one, where the animation ends.
				Cleaner.Enqueue(position);
				position = Model.FinderModule.Helper.GetNextPosition(position, direction);
			}
			while(!Model.BoundsModule.IsOutOfBounds(position));
			
			return position;
		}
		
		private Utils.Point FindStartPosition(Utils.Point value, int direction)
		{
			var point = new Utils.Point(value.x, value.y);
			Utils.Point last;
			
			do
			{
				last = point;
				point = Model.FinderModule.Helper.GetNextPosition(point, direction);
			}
			while(!Model.BoundsModule.IsOutOfBounds(point));
			
			return last;
		}
		
		private Utils.Point FindRandomExecutablePosition()
		{
			// The list of unblocked cells is built on the first call and reused by later
			// activations without being rebuilt.
			if (Positions.Count == 0)
			{
				for (int x = 0; x < Model.Dimension.x; x++)
				{
					for (int y = 0; y < Model.Dimension.y; y++)
					{
						AddTileToPositionsIfNotBlocked(x, y);
					}
				}
			}
			
			// On a board with no unblocked tile, a default Point is returned.
			return Positions.Count > 0 ? Positions[UnityEngine.Random.Range(0, Positions.Count)] : new Utils.Point();
		}
		
		private void AddTileToPositionsIfNotBlocked(int x, int y)
		{
			var tile = Model.GetTile(x, y);
			
			if (tile != null && !tile.IsBlocked)
			{
				Positions.Add(tile.Position);
			}
		}
	}
}
