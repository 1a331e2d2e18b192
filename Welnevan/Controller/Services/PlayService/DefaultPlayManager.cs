/*
 * Plays a single regular board. Lives are spent per start, and seeds come from PlayManager's
 * provider using conquered state from the level service. The won task receives the score and the
 * board rating chosen with the seed.
 */
using Welnevan.Controller.Services.TaskService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.View;

namespace Welnevan.Controller.Services.PlayService
{
    public class DefaultPlayManager : PlayManager
    {
        public DefaultPlayManager(ICarServices services) : base(services, new DefaultPlayManagerLogger(services), new LifeResourceController(services))
        {
        }

        protected override bool IsConquered()
        {
            return Services.LevelService.IsConquered(Board.position);
        }

        protected override ITask GetLostTask()
        {
            return Pool<GameLostTask>.Create().Init(Services, Board.position);
        }

        protected override ITask GetWonTask()
        {
            return Pool<GameWonTask>.Create().Init(Services, Board.Id, Board.position, Services.GameService.Model.ScoreController.Score, Services.GameService.Seeds.BoardRating);
        }

        protected override IGameView CreateGameView()
        {
            return Services.ViewService.ShowGame(Services.EpisodeService.GetBackground(Board.position));
        }

        protected override void RetryAfterDelay(ITween tw)
        {
            // RetryAfterDelay runs on every start, not only on retries. So each start of a
            // non-hard board at the player's current level takes 100 rating points before the game
            // is built.
            if (!Board.isHard && Services.GameStateService.Level == Board.position)
            {
                Services.GameStateService.AddRating(-100);
            }

            base.RetryAfterDelay(tw);
        }
    }
}
