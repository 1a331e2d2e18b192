/*
 * Recreates the helicopter animations for chopper targets in a single pass. A field with Target 1
 * gets a helicopter only if cells (x, y), (x+1, y), (x, y+1) and (x+1, y+1) all hold field models
 * with Id -1. The process completes after its first Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Board;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.Rewind
{
	public class RewindChoppersProcess : IProcess
	{
		private readonly IBoardModel Model;
		private readonly IBoardView View;
		private bool completed;

		public RewindChoppersProcess(IBoardModel model, IBoardView view)
		{
			Model = model;
			View = view;
		}

		public bool IsComplete()
		{
			return completed;
		}

		public void Process()
		{
			foreach (var field in Model.Data.Fields)
			{
				if (field.Target == 1 && CanLand(new Point(field.PositionX, field.PositionY)))
					CreateChopper(new Point(field.PositionX, field.PositionY));
			}
			completed = true;
		}

		private void CreateChopper(Point position)
		{
			Vector2 targetPosition = View.PositionProvider.GetPosition(position);
			// The helicopter is offset from the anchor cell's position by plus half a field size
			// on x and minus half a field size on y, and scaled to the tile scale.
			View.AnimationService.GetHelicopterAnimation()
						.SetPosition(new Vector2(targetPosition.x + View.PositionProvider.GetFieldSize() / 2,
						   targetPosition.y - View.PositionProvider.GetFieldSize() / 2))
						.SetScale(View.PositionProvider.TileScale)
						.Build();
		}

		private bool CanLand(Point point)
		{
			return IsHeliField(point.x, point.y) && IsHeliField(point.x + 1, point.y)
				   && IsHeliField(point.x, point.y + 1)
				   && IsHeliField(point.x + 1, point.y + 1);
		}

		private bool IsHeliField(int x, int y)
		{
			IFieldModel model = Model.GetTile(x, y).Model;
			// A cell with no field model cannot be part of the landing block.
			return model != null && model.Id == -1;
		}
	}
}
