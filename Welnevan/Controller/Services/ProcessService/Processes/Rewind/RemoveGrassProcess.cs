/*
 * Removes grass tiles in one pass. For every field whose Target is 0 it looks up the tile at that
 * cell, drops it from the tile creator and returns it to the pool. The process is complete after
 * its first Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Board;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.Rewind
{
	public class RemoveGrassProcess : IProcess
	{
		private bool completed;
		private readonly IBoardModel Model;
		private readonly IBoardView View;

		public RemoveGrassProcess(IBoardModel model, IBoardView view)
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
				if (IsNotGrass(field)) RemoveGrassIfExist(field);
			}
			completed = true;
		}

		private void RemoveGrassIfExist(FieldData field)
		{
			// The lookup and the removal use the same cell and sort value, so they address the
			// same tile; cells without a tile are skipped.
			GameObject grass = View.TileCreator.GetTile(new Point(field.PositionX, field.PositionY), SortOrder.SortVertically(0.9002f, field.PositionY));
			if (grass != null)
			{
				View.TileCreator.RemoveTile(new Point(field.PositionX, field.PositionY), SortOrder.SortVertically(0.9002f, field.PositionY));
				View.PoolService.SetObject(grass);
			}
		}

		private bool IsNotGrass(FieldData field)
		{
			return field.Target == 0;
		}
	}
}
