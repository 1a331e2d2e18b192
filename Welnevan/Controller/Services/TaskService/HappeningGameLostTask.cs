using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;

namespace Welnevan.Controller.Services.TaskService
{
	/// <summary>
	/// What follows a lost happening board: the happening falls back to its first stage (HappeningService.Lose),
	/// the lost game is reported (no life was used, so no life is lost), and the game state is saved and synchronized;
	/// then the lose popup shows (its close goes back to the happening's view).
	/// </summary>
	public class HappeningGameLostTask : Pool<HappeningGameLostTask>, ITask
	{
		private ICarServices Services;
		private int position;
		private bool completed;

		public HappeningGameLostTask Init(ICarServices services, int position)
		{
			Services = services;
			this.position = position;
			completed = false;
			return this;
		}

		/// <summary>
		/// Unlike the map task, no funnel fail is counted here. GameLost gets false, so no life is
		/// taken.
		/// </summary>
		public void Work()
		{
			// Lose changes the happening before the save, so the saved state holds the fallback.
			Services.HappeningService.Lose();
			Services.AnalyticsService.Helper.GameLost(false);
			Services.GameStateService.Save();
			Services.SynchronizeService.SynchronizeIfConnected();
			Services.PopupService.ShowHappeningLevelLose(GameResultType.DEFAULT);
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
