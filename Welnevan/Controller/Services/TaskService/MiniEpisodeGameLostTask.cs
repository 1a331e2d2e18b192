using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;

namespace Welnevan.Controller.Services.TaskService
{
	/// <summary>
	/// What follows a lost mini-episode board: the player stays at that level (the next start counts a fail
	/// in the mini-episode funnel), the lost game is reported (fuel was used, not a life), and the game state
	/// is saved and synchronized; then the lose popup shows.
	/// </summary>
	public class MiniEpisodeGameLostTask : Pool<MiniEpisodeGameLostTask>, ITask
	{
		private ICarServices Services;
		private int position;
		private bool completed;

		public MiniEpisodeGameLostTask Init(ICarServices services, int position)
		{
			Services = services;
			this.position = position;
			completed = false;
			return this;
		}

		/// <summary>
		/// Nothing here touches the mini episode or its funnel. GameLost gets false, so no life is
		/// taken.
		/// </summary>
		public void Work()
		{
			Services.AnalyticsService.Helper.GameLost(false);
			// The state is saved before the popup shows.
			Services.GameStateService.Save();
			Services.SynchronizeService.SynchronizeIfConnected();
			Services.PopupService.ShowMiniEpisodeLevelLose(GameResultType.DEFAULT);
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
			position = 0;
			completed = false;
		}
	}
}
