using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.TaskService
{
	/// <summary>
	/// What follows a won map level: the star race counts the new stars, the score is kept and the next
	/// level unlocked (LevelService), the funnel closes, the life used to start is given back, and the
	/// game state is saved and synchronized; then the win popup shows the stars and the score.
	/// </summary>
	public class GameWonTask : Pool<GameWonTask>, ITask
	{
		private ICarServices Services;
		private int boardId;
		private int position;
		private int score;
		private float rating;
		private bool completed;

		public GameWonTask Init(ICarServices services, int boardId, int position, int score, float rating)
		{
			Services = services;
			this.boardId = boardId;
			this.position = position;
			this.score = score;
			this.rating = rating;
			completed = false;
			return this;
		}

		/// <summary>
		/// Every service changes the state before the save and the synchronization, and the popup
		/// comes last, after everything is saved.
		/// </summary>
		public void Work()
		{
			Services.StarRaceService.OnWon(position, score);
			Services.LevelService.LevelWon(position, score, rating);
			Services.FunnelService.LevelFunnel.Conquered(position);
			Services.AnalyticsService.Helper.LevelConquered(position, Services.GameStateService.GameState);
			// The score is the event's value and position.ToD4String() names the level. The rating
			// goes only to LevelService.
			Services.AnalyticsService.DesignEvent(score, "LevelWon", position.ToD4String(), boardId);
			// The life is given back before the save, so the saved state holds it.
			Services.LifeService.GainLife();
			Services.GameStateService.Save();
			Services.SynchronizeService.SynchronizeIfConnected();
			Services.PopupService.ShowLevelWin();
			completed = true;
		}

		public bool Completed()
		{
			return completed;
		}

		/// <summary>
		/// Resets every field, the rating included, so no value of this win stays on the instance.
		/// </summary>
		protected override void OnDestroy()
		{
			Services = null;
			boardId = 0;
			position = 0;
			score = 0;
			rating = 0;
			completed = false;
		}
	}
}
