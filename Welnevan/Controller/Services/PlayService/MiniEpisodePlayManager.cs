/*
 * Plays a mini-episode board. Fuel is spent per start, and seeds never treat the board as
 * conquered. The mini-episode won and lost tasks and game view take the place of the regular ones,
 * while seeds and the game start come from PlayManager.
 */
using Welnevan.Controller.Services.TaskService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.View;

namespace Welnevan.Controller.Services.PlayService
{
    public class MiniEpisodePlayManager : PlayManager
    {
        public MiniEpisodePlayManager(ICarServices services) : base(services, new MiniEpisodePlayManagerLogger(services), new FuelResourceController(services))
        {
        }

        protected override bool IsConquered()
        {
            return false;
        }

        protected override ITask GetLostTask()
        {
            return Pool<MiniEpisodeGameLostTask>.Create().Init(Services, Board.position);
        }

        protected override ITask GetWonTask()
        {
            return Pool<MiniEpisodeGameWonTask>.Create().Init(Services, Board.Id, Board.position);
        }

        protected override IGameView CreateGameView()
        {
            return Services.ViewService.ShowMiniEpisodeGame();
        }
    }
}
