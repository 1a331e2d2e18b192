/*
 * Happening start logging: opens the happening funnel for the current contest from
 * HappeningService and does not use the board argument.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService
{
    public class HappeningPlayManagerLogger : PlayManagerLogger
    {
        public HappeningPlayManagerLogger(ICarServices services) : base(services)
        {
        }

        protected override void OnStart(Board board)
        {
            Services.FunnelService.HappeningFunnel.Start(Services.HappeningService.Manager.Contest);
        }
    }
}
