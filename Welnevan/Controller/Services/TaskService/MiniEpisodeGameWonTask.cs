using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.TaskService
{
	/// <summary>
	/// What follows a won mini-episode board: the mini episode goes one level up (its reward is given when
	/// its view is shown next), the funnel of that board closes, the win is reported, and the game state is
	/// saved and synchronized; then the win popup shows the stars and the score (its next goes back to the
	/// mini episode's view). The fuel used to start is not given back.
	/// </summary>
	public class MiniEpisodeGameWonTask : Pool<MiniEpisodeGameWonTask>, ITask
	{
		private ICarServices Services;
		private int boardId;
		private int position;
		private bool completed;

		public MiniEpisodeGameWonTask Init(ICarServices services, int boardId, int position)
		{
			Services = services;
			this.boardId = boardId;
			this.position = position;
			completed = false;
			return this;
		}

		public void Work()
		{
			// Win runs before the funnel, the report and the save, so the saved state holds the
			// new level.
			Services.MiniEpisode.Win();
			// The funnel is keyed by the board's position.
			Services.FunnelService.MiniEpisodeFunnel.Win(position);
			Services.AnalyticsService.DesignEvent("MiniEpisodeWon", position.ToD4String(), boardId);
			Services.GameStateService.Save();
			Services.SynchronizeService.SynchronizeIfConnected();
			Services.PopupService.ShowMiniEpisodeLevelWin();
			completed = true;
		}

		public bool Completed()
		{
			return completed;
		}

		/// <summary>
		/// Clears every field, so nothing of this run stays on the instance.
		/// </summary>
		protected override void OnDestroy()
		{
			Services = null;
			boardId = 0;
			position = 0;
			completed = false;
		}
	}
}
