/*
 * Declares a read-only aggregate exposing one instance of each of the six funnel contracts: level,
 * Ftue, one-time, login, happening and mini-episode.
 */
using Welnevan.Controller.Services.FunnelService.Funnels;

namespace Welnevan.Controller.Services.FunnelService
{
    public interface IFunnelService
    {
        ILevelFunnel LevelFunnel { get; }
        IFtueFunnel FtueFunnel { get; }
        IOneTimeFunnel OneTimeFunnel { get; }
        ILoginFunnel LoginFunnel { get; }
        IHappeningFunnel HappeningFunnel { get; }
        IMiniEpisodeFunnel MiniEpisodeFunnel { get; }
    }
}
