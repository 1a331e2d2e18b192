/*
 * Restores game controllers and GUI from a rewind snapshot, then gives the player the last car
 * back as a bonus. All of the work happens on the first Process call; later calls return at once
 * while the process waits to be marked complete. A joker rainbow car completes only after a
 * one-second tween delay, and any other car completes immediately.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Rewind;
using System;
using Welnevan.Controller.Services.Game.Model.Core;

namespace Welnevan.Controller.Services.ProcessService.Processes.Rewind
{
	public class RewindControllersProcess : IProcess
	{
		public const float jokerDelay = 1.0f;
		private bool completed;
		private readonly IBoardModel Model;
		private readonly IBoardView View;
		private readonly IRewindModel RewindModel;
		private bool firstEnter = true;

		public RewindControllersProcess(IBoardModel model, IBoardView view, IRewindModel rewindModel)
		{
			Model = model;
			View = view;
			RewindModel = rewindModel;
		}

		public bool IsComplete()
		{
			return completed;
		}

		public void Process()
		{
			if (!firstEnter) return;
			SetControllersAndGui();
			// The asset path must match exactly; any other asset takes the default branch.
			if (RewindModel.LastCar.Asset == "jokerRainbow/jokerRainbow.prefab")
			{
				AddJokerCarAndCompleteWithDelay();
			}
			else
			{
				AddDefaultCarAndComplete();
			}
			firstEnter = false;
		}

		private void SetControllersAndGui()
		{
			View.GuiView.StarBar.DeactivateStars();
			Model.ScoreController.SetScore(RewindModel.Score);
			Model.TargetController.SetProgress(RewindModel.Progress.Current);
			// The color controller is replaced before the bonus car is added below, so the bonus
			// goes into the restored controller.
			Model.ColorController = RewindModel.ColorController;
			Model.HistoryModel = RewindModel.HistoryModel;
			Model.ContinuesController.SetIndex(RewindModel.ContinuesIndex);
			View.GuiView.SetMovesLeft(Model.Data.Moves);
			// Releases one view lock count.
			View.Locker.Decrease();
		}

		private void AddJokerCarAndCompleteWithDelay()
		{
			Model.ColorController.AddBonusJokerCar();
			View.TweenService.Delay(jokerDelay, OnJokerDelayCompleted);
		}

		private void OnJokerDelayCompleted()
		{
			completed = true;
		}

		private void AddDefaultCarAndComplete()
		{
			Model.ColorController.AddBonusCar(RewindModel.LastCar);
			completed = true;
		}
	}
}
