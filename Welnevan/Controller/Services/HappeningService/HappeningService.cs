/*
 * Tracks the player's run through a happening's boards. The constructor wires a manager, an
 * activator fed by that manager, and an introductor. Play starts the board at the saved index, Win
 * or Lose records the result, and Shown then resets, completes or clears the state. All progress
 * lives in GameState.happeningProgress, which is reset whenever the manager reports a happening
 * with a new id.
 */
using System;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.HappeningService
{
	public class HappeningService : IHappeningService, Updatable
	{
		readonly ICarServices Services;

		public ITimedEventManager<Happening> Manager { get; set; }

		public ITimedEventActivator Activator;
		public HappeningIntroductor Introductor;

		#region IHappeningService implementation
		public int Level
		{
			// The saved index is zero-based, so current 0 shows as level 1.
			get { return Services.GameStateService.GameState.happeningProgress.current + 1; }
		}
		
		public bool OnMap { get; set; }

		public HappeningService(ICarServices services)
		{
			Services = services;
			Manager = new HappeningManager(services);
			Manager.OnChanged += OnHappeningChanged;
			Activator = new HappeningActivator(services, Manager);
			Introductor = new HappeningIntroductor(Services);
		}
		
		public void Refresh()
		{
			Activator.Refresh();
		}
		#endregion

		#region Updatable implementation
		public void Update(float deltaTime)
		{
			Manager.Update(deltaTime);
		}
		#endregion

		public void Play(Action onStartFail)
		{
			// OnMap is set even when no contest exists, and it stays true on that early return.
			OnMap = true;
			if (Manager.Contest == null)
			{
				onStartFail();
				return;
			}
			
			var happeningProgress = Services.GameStateService.GameState.happeningProgress;
			// The state is marked Lost before the game starts, so progress counts as lost unless
			// Win later overwrites it; the start-failure callback below restores Default.
			happeningProgress.state = HappeningState.Lost;

			var board = Manager.Contest.boards[happeningProgress.current];
			Services.PlayService.StartHappeningGame(Services.SettingsService.BoardProvider.GetBoard(board), delegate()
				{
					happeningProgress.state = HappeningState.Default;
					onStartFail();
				});
		}

		public void Win()
		{
			var happeningProgress = Services.GameStateService.GameState.happeningProgress;
			happeningProgress.state = HappeningState.Won;
			// Advances to the next board; Shown completes the happening once current reaches 5.
			happeningProgress.current++;
			Services.FunnelService.HappeningFunnel.Win();
			OnMap = false;
		}

		public void Lose()
		{
			var happeningProgress = Services.GameStateService.GameState.happeningProgress;
			happeningProgress.state = HappeningState.Lost;
			Services.AnalyticsService.Helper.HappeningReset(Manager.Contest, happeningProgress);
			OnMap = false;
		}

		/// <summary>
		/// Expected after Win or Lose: a loss restarts at board 0, a fifth win completes, and any
		/// state that is not Completed returns to Default. Example: a win with current 4 makes it
		/// 5, so Complete runs here.
		/// </summary>
		public void Shown()
		{
			OnMap = false;
			var happeningProgress = Services.GameStateService.GameState.happeningProgress;
			if (happeningProgress.state == HappeningState.Lost)
			{
				happeningProgress.current = 0;
			}
			if (happeningProgress.state == HappeningState.Won && happeningProgress.current == 5)
			{
				Complete(happeningProgress);
			}
			if(happeningProgress.state != HappeningState.Completed)
			{
				happeningProgress.state = HappeningState.Default;
			}
		}

		private void Complete(HappeningProgress happeningProgress)
		{
			happeningProgress.state = HappeningState.Completed;
			happeningProgress.current = 0;
			// State and index are reset before this check, so a missing contest still completes,
			// only without rewards.
			if (Manager.Contest == null) return;
			var rewards = Services.SettingsService.GetHappeningRewards(Manager.Contest);
			for(int i= 0; i < rewards.Count; i++)
			{
				Services.RewardService.AddItem(rewards[i].Type, rewards[i].quantity, GaItemType.Event, Manager.Contest.name);
			}
			Services.FunnelService.HappeningFunnel.Conquered(Manager.Contest);
			Services.SynchronizeService.SynchronizeIfConnected();
			// Reruns the activator so that the progress policy now sees this happening as
			// Completed.
			Refresh();
		}

		private void OnHappeningChanged(Happening happening)
		{
			var happeningProgress = Services.GameStateService.GameState.happeningProgress;
			// A null or same-id report leaves progress untouched, so re-reporting the running
			// happening keeps the board index.
			if(happening != null && happeningProgress.id != happening.Id)
			{
				happeningProgress.state = HappeningState.Default;
				happeningProgress.id = happening.Id;
				happeningProgress.current = 0;
			}
		}
	}
}
