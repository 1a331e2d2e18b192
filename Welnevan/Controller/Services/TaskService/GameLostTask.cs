using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;

namespace Welnevan.Controller.Services.TaskService
{
	/// <summary>
	/// What follows a lost map level: the fail is counted in the level funnel (GatekeeperProcess suggests
	/// boosts from it), the lost game and life are reported, and the game state is saved and synchronized;
	/// then the lose popup shows the target's progress.
	/// </summary>
	public class GameLostTask : Pool<GameLostTask>, ITask
	{
		private ICarServices Services;
		private int position;
		private bool completed;

		public GameLostTask Init(ICarServices services, int position)
		{
			Services = services;
			this.position = position;
			completed = false;
			return this;
		}

		/// <summary>
		/// All steps run within this one call, so the TaskService finds the task completed on the
		/// same Update that started it.
		/// </summary>
		public void Work()
		{
			// The fail is counted before the save, so the saved state already holds it.
			Services.FunnelService.LevelFunnel.Failed(position);
			Services.AnalyticsService.Helper.GameLost(true);
			Services.GameStateService.Save();
			Services.SynchronizeService.SynchronizeIfConnected();
			Services.PopupService.ShowLevelLose(GameResultType.DEFAULT);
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
