/*
 * Start logging for regular levels: opens the level funnel at the board's position, and
 * ComplexPlayManagerLogger reaches it through base.OnStart.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService
{
    public class DefaultPlayManagerLogger : PlayManagerLogger
    {
        public DefaultPlayManagerLogger(ICarServices services) : base(services)
        {
        }

        protected override void OnStart(Board board)
        {
            Services.FunnelService.LevelFunnel.Start(board.position);
        }
    }
}
