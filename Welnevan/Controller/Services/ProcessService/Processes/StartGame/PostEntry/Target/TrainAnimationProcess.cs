/*
 * Plays the start-of-level train animation. The first Process call bounces every target train with
 * its wagons and collects each train's rail path. Later calls wait 0.25 seconds, then every 0.05
 * seconds take the next point from every path, bounce the rail tile there and make any car on it
 * jump. The process completes once every path has been drained and removed, or on the first call
 * if there are no trains.
 */
using Welnevan.Controller.Services.Game.Model.Core;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Target
{
	public class TrainAnimationProcess : IProcess
	{
		private const float AnimateOffset = 0.05f;
		private readonly Game.View.IBoardView View;
		private readonly Game.Model.IBoardModel Model;
		private bool completed;
		private readonly List<LinkedList<Point>> railPaths = new List<LinkedList<Point>>();
		private bool IsFirstEnter = true;
		/// <summary>
		/// Initial wait before the first rail bounce; later intervals use AnimateOffset.
		/// </summary>
		private float time = 0.25f;

		public TrainAnimationProcess(Game.View.IBoardView view, Game.Model.IBoardModel model)
		{
			View = view;
			Model = model;
		}

		public bool IsComplete()
		{
			return completed;
		}

		public void Process()
		{
			if (IsFirstEnter)
			{
				AnimateTrainsAndWagons();
				IsFirstEnter = false;
			}
			else
			{
				AnimateRails();
			}
			if (railPaths.Count == 0) completed = true;
		}

		private void AnimateRails()
		{
			time -= Time.deltaTime;
			if (time < 0)
			{
				AnimateNextRail();
				// The timer is reset, not added to, so any overshoot within the frame is dropped.
				time = AnimateOffset;
			}
		}

		private void AnimateNextRail()
		{
			// Runs backwards so that RemoveAt does not skip the next path. An emptied path is
			// removed on the tick after its last point, so a 3-point path is gone on the fourth
			// tick.
			for (int i = railPaths.Count - 1; i >= 0; i--)
			{
				if (railPaths[i].Count > 0)
				{
					AnimateRail(i);
				}
				else
				{
					railPaths.RemoveAt(i);
				}
			}
		}

		private void AnimateRail(int i)
		{
			Point point = railPaths[i].First.Value;
			railPaths[i].RemoveFirst();
			View.TileCreator.GetTile(point, 0.9602f)
				.GetComponent<Animator>().SetTrigger(AnimationHashes.BOARD_BOUNCE);
			JumpFieldIfIsCar(point);
		}

		private void AnimateTrainsAndWagons()
		{
			foreach (var field in Model.GameFields)
			{
				if (field.IsTypeOf(FIELDS.Target))
				{
					BounceTrainAndWagons(field);
					railPaths.Add(
						Model.FinderModule.Helper.FindRailPathForTrain(field));
				}
			}
		}

		private void BounceTrainAndWagons(Game.Model.IFieldModel field)
		{
			foreach (var item in field.Children)
			{
				AnimateField(item, AnimationHashes.BOARD_BOUNCE);
			}
			AnimateField(field, AnimationHashes.BOARD_BOUNCE);
		}

		private void JumpFieldIfIsCar(Point point)
		{
			var field = Model.GetField(point.x, point.y);
			if (field != null && field.IsTypeOf(FIELDS.Car)) AnimateField(field, AnimationHashes.BOARD_JUMP);
		}

		private void AnimateField(Game.Model.IFieldModel field, int animation)
		{
			field.ReplaceAnimation(animation);
			// Resets to NONE straight after setting the animation, so the field is left at NONE
			// once the call returns.
			field.ReplaceAnimation(AnimationHashes.NONE);
		}
	}
}
