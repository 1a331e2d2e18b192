/*
 * Runs the mini-episode flow on top of a manager, an activator fed by that manager, and a reward
 * object, all built in the constructor. Progress is read from game state on every access. Play
 * shows the start popup for the board at progress.current. Win marks the progress Won and advances
 * current. Shown then awards the reward and resets the state. OnChanged restarts progress when the
 * manager switches to a different episode.
 */
using System;
using Newtonsoft.Json;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.MiniEpisodeService
{
    public class MiniEpisodeService : IMiniEpisodeService, Updatable
    {
		private readonly ICarServices Services;
		public ITimedEventActivator Activator;
		
		public Welnevan.Model.Player.MiniEpisodeProgress Progress {
			get {return Services.GameStateService.GameState.miniEpisodeProgress;}
		}
		
		public ITimedEventManager<MiniEpisode> Manager { get; set; }
		/// <summary>
		/// One-based for display: current 0 gives level 1.
		/// </summary>
		public int Level{ get {return Progress.current + 1;} }
		public IMiniEpisodeReward Reward { get; set; }

		public MiniEpisodeService(ICarServices services)
		{
			Services = services;
			Manager = new MiniEpisodeManager(services);
			Manager.OnChanged += OnChanged;
			Activator = new MiniEpisodeActivator(services, Manager);
			Reward = new MiniEpisodeReward(services);
		}

		public void Refresh()
		{
			Activator.Refresh();
		}
		
		public void Update(float deltaTime)
		{
			Manager.Update(deltaTime);
		}

		public void Play()
		{
			if (Manager.Contest == null) {return;}
			var progress = Progress;
			// current must be a valid index into the contest's boards list.
			var boardPosition = Manager.Contest.boards[progress.current];
			Services.PopupService.ShowMiniEpisodeLevelStart(Services.SettingsService.BoardProvider.GetBoard(boardPosition));
		}

		public void Win()
		{
			var progress = Progress;
			progress.state = MiniEpisodeState.Won;
			progress.current += 1;
		}

		public void Shown()
		{
			var progress = Progress;
			if (progress.state == MiniEpisodeState.Won)
			{
				Reward.Award(progress.id, progress.current);
				// Example: Win at current 8 raises it to 9, and Shown awards for 9, then
				// completes, which sets current to 0 and re-runs the activator.
				if (progress.current == 9) { Complete(progress); }
			}
			// Completed is kept so the progress policy can block this episode.
			if (progress.state != MiniEpisodeState.Completed) {
			    progress.state = MiniEpisodeState.Default;
			}
		}

		private void Complete(Welnevan.Model.Player.MiniEpisodeProgress progress)
		{
			progress.state = MiniEpisodeState.Completed;
			progress.current = 0;
			Refresh();
		}

		private void OnChanged(MiniEpisode episode)
		{
			var progress = Progress;
			// A null episode, or the same id again, leaves the progress untouched.
			if (episode == null || progress.id == episode.Id) {return;}
			progress.state = MiniEpisodeState.Default;
			progress.id = episode.Id;
			progress.current = 0;
		}
	}
}
