/*
 * Mini-episode start logging: sends the current contest and the stored mini-episode progress to
 * analytics, then opens the mini-episode funnel at the board's position.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.PlayService
{
    public class MiniEpisodePlayManagerLogger : PlayManagerLogger
    {
        public MiniEpisodePlayManagerLogger(ICarServices services) : base(services)
        {
        }

        protected override void OnStart(Board board)
        {
            Services.AnalyticsService.Helper.MiniEpisodeStart(Services.MiniEpisode.Manager.Contest, Services.GameStateService.GameState.miniEpisodeProgress);
            Services.FunnelService.MiniEpisodeFunnel.Start(board.position);
        }
    }
}
