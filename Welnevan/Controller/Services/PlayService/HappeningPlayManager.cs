/*
 * Plays a happening board at no resource cost, because EmptyResourceController always has enough.
 * The board is never treated as conquered when seeds are picked. The happening won and lost tasks
 * and view take the place of the regular ones, and the won task gets no score or rating.
 */
using Welnevan.Controller.Services.TaskService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.View;

namespace Welnevan.Controller.Services.PlayService
{
    public class HappeningPlayManager : PlayManager
    {
        public HappeningPlayManager(ICarServices services) : base(services, new HappeningPlayManagerLogger(services), new EmptyResourceController(services))
        {
        }

        protected override bool IsConquered()
        {
            return false;
        }

        protected override ITask GetLostTask()
        {
            return Pool<HappeningGameLostTask>.Create().Init(Services, Board.position);
        }

        protected override ITask GetWonTask()
        {
            return Pool<HappeningGameWonTask>.Create().Init(Services, Board.Id, Board.position);
        }

        protected override IGameView CreateGameView()
        {
            return Services.ViewService.ShowHappeningGame();
        }
    }
}
