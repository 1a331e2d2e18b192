/*
 * Keeps a snapshot of the board for the rewind boost. Init subscribes to player input and builds
 * the clone from the level's board data, indexing each cloned field by its position. After each
 * input the clone is marked usable only if the input type is DEFAULT; in that case the counters
 * and every indexed cell are overwritten from the live model. Any other input type leaves the old
 * snapshot in place and disables rewind until the next default input. Destroy removes the
 * listener.
 */
using System.Collections.Generic;
using Welnevan.View;
using Welnevan.Model;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model.Game.Rewind;
using Welnevan.Controller.Services.EventService;
using Welnevan.Model.Game.Board;

namespace Welnevan.Controller.Services.Game.Controller.Boost.Rewind
{
	public class RewindCopier : IRewindCopier, Destroyable
	{
		private readonly IBoardModel Model;
		/// <summary>
		/// Grid view onto the clone's field list, so RefreshClone can reach a cell's FieldData by x
		/// and y; cells with no field in the board data stay null.
		/// </summary>
		private FieldData[,] referenceToClonedFields;
		
		public RewindCopier(IBoardModel model)
		{
			Model = model;
		}
		
		public IRewindModel Clone { get; private set; }
		
		public bool IsCloneUsable { get; private set; }
		
		public void Init()
		{
			Model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
			MakeBoardClone();
		}
		
		public void Destroy()
		{
			Model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
		}
		
		private void OnPlayerInput(PlayerInputEvent e)
		{
			IsCloneUsable = e.type == PlayerInputType.DEFAULT;
			
			if (IsCloneUsable)
			{
				RefreshClone();
			}
		}
		
		private void RefreshClone()
		{
			Clone.ContinuesIndex = Model.ContinuesController.ContinuesIndex;
			Clone.Board.Moves = Model.MovesLeftController.Count;
			Clone.Score = Model.ScoreController.Score;
			Clone.Progress = Model.TargetController.Progress;
			// Stores the next colour the controller would give, read with PeekNext.
			Clone.LastCar = Model.ColorController.PeekNext();
			
			for (int x = 0; x < Model.Dimension.x; x++)
			{
				for (int y = 0; y < Model.Dimension.y; y++)
				{
					CopyTileModel(x, y);
				}
			}
		}
		
		private void CopyTileModel(int x, int y)
		{
			var field = referenceToClonedFields[x, y];
			
			// Only cells present in the original board data are refreshed.
			if (field == null)
			{
				return;
			}
			
			var tile = Model.GetTile(x, y);
			
			// Empty cells and train wagons are stored as empty, and a helicopter becomes a plain
			// blocker; every other cell copies its live car or blocker state.
			if (tile.Model == null || tile.Model.Asset == "trainWagon/TrainWagon.prefab")
			{
				SetFieldToEmpty(field);
			}
			else if (tile.Model.Asset == "helicopter/Helicopter.prefab")
			{
				SetFieldToHeli(field);
			}
			else
			{
				SetFieldFromTile(field, tile);
			}
			
			// Target and barrier counts are copied in every case.
			field.Target = tile.Target;
			field.Barrier = tile.Barrier;
		}
		
		/// <summary>
		/// Only BLOCKED and SLEEP survive into the snapshot, stored as their enum names; all other
		/// states are dropped.
		/// </summary>
		private List<string> ConvertStates(List<CarStateTypes> states)
		{
			var result = new List<string>();
			
			foreach (var state in states)
			{
				if (state == CarStateTypes.BLOCKED || state == CarStateTypes.SLEEP)
				{
					result.Add(state.ToString());
				}
			}
			
			return result;
		}
		
		private void MakeBoardClone()
		{
			referenceToClonedFields = new FieldData[Model.Dimension.x, Model.Dimension.y];
			Clone = new RewindModel();
			// These two are the live objects, shared with the model rather than copied.
			Clone.ColorController = Model.ColorController;
			Clone.HistoryModel = Model.HistoryModel;
			Clone.Board = new BoardData();
			Clone.Board.Id = Model.Data.Id;
			Clone.Board.Conversion = Model.Data.Conversion;
			Clone.Board.Target = Model.Data.Target;
			Clone.Board.Randomness = Model.Data.Randomness;
			
			for (int i = 0; i < Model.Data.fields.Count; i++)
			{
				Clone.Board.fields.Add(MakeFieldClone(Model.Data.fields[i]));
			}
		}
		
		private FieldData MakeFieldClone(FieldData fieldData)
		{
			var field = new FieldData();
			field.stake = fieldData.stake;
			field.sign = fieldData.sign;
			field.Barrier = fieldData.Barrier;
			field.Asset = fieldData.Asset;
			field.Type = fieldData.Type;
			field.Direction = fieldData.Direction;
			field.Arrow = fieldData.Arrow;
			field.Target = fieldData.Target;
			field.ObjectId = fieldData.ObjectId;
			field.Position = fieldData.Position;
			// A new list, so later edits to the snapshot's status do not touch the level data.
			field.Status = new List<string>(fieldData.Status);
			// Two fields at the same position would leave only the later one indexed.
			referenceToClonedFields[field.PositionX, field.PositionY] = field;
			return field;
		}
		
		private void SetFieldFromTile(FieldData field, ITileModel model)
		{
			field.Direction = model.Model.Direction;
			field.Status = ConvertStates(model.Model.States);
			field.ObjectId = model.Model.Id;
			field.setType(model.Model.FieldType);
			field.stake = model.Model.Stake;
		}
		
		private void SetFieldToHeli(FieldData field)
		{
			field.Direction = 0;
			field.Status = new List<string>();
			field.ObjectId = -1;
			field.setType(FIELDS.Blocker);
			field.stake = 0;
		}
		
		private void SetFieldToEmpty(FieldData field)
		{
			field.Direction = 0;
			// Keeps the cell's existing status list and only replaces a null one.
			field.Status = field.Status == null ? new List<string>() : field.Status;
			field.ObjectId = 0;
			field.setType(FIELDS.Empty);
			field.stake = 0;
		}
	}
}
