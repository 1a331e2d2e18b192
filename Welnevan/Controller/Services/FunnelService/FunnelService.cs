/*
 * Creates one of each funnel tracker on the shared services object and exposes it through its
 * interface. Each tracker is built only here, so it keeps its own state for the life of this
 * service.
 */
using Welnevan.Controller.Services.FunnelService.Funnels;

namespace Welnevan.Controller.Services.FunnelService
{
    public class FunnelService : IFunnelService
    {
        public ILevelFunnel LevelFunnel { get; private set; }
        public IFtueFunnel FtueFunnel { get; private set; }
        public IOneTimeFunnel OneTimeFunnel { get; private set; }
        public ILoginFunnel LoginFunnel { get; private set; }
        public IHappeningFunnel HappeningFunnel { get; private set; }
        public IMiniEpisodeFunnel MiniEpisodeFunnel { get; private set; }

        public FunnelService(ICarServices services)
        {
            // LevelFunnel, HappeningFunnel and LoginFunnel read storage only on first use, not
            // when constructed here.
            LevelFunnel = new LevelFunnel(services);
            FtueFunnel = new FtueFunnel(services);
            OneTimeFunnel = new OneTimeFunnel(services);
            LoginFunnel = new LoginFunnel(services);
            HappeningFunnel = new HappeningFunnel(services);
            MiniEpisodeFunnel = new MiniEpisodeFunnel(services);
        }
    }
}
