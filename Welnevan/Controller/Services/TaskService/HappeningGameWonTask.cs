using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.TaskService
{
	/// <summary>
	/// What follows a won happening board: the win popup shows the score and the stage just won (its next
	/// goes back to the happening's view); the happening goes one stage up (HappeningService.Win, which
	/// also closes its funnel), the win is reported, and the game state is saved and synchronized.
	/// No life was used to start, so none is given back.
	/// </summary>
	public class HappeningGameWonTask : Pool<HappeningGameWonTask>, ITask
	{
		private ICarServices Services;
		private int boardId;
		private int position;
		private bool completed;

		public HappeningGameWonTask Init(ICarServices services, int boardId, int position)
		{
			Services = services;
			this.boardId = boardId;
			this.position = position;
			completed = false;
			return this;
		}

		public void Work()
		{
			// This stays before Win, so the popup is asked for while the stage just won is still
			// the current one.
			Services.PopupService.ShowHappeningLevelWin();
			Services.HappeningService.Win();
			// This event has no score value, unlike GameWonTask's.
			Services.AnalyticsService.DesignEvent("HappeningWon", position.ToD4String(), boardId);
			// The save comes after Win, so the saved state holds the new stage.
			Services.GameStateService.Save();
			Services.SynchronizeService.SynchronizeIfConnected();
			completed = true;
		}

		public bool Completed()
		{
			return completed;
		}

		protected override void OnDestroy()
		{
			Services = null;
			boardId = 0;
			position = 0;
			completed = false;
		}
	}
}
