/*
 * Declares start and win reports, each taking an int index.
 */
namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    public interface IMiniEpisodeFunnel
    {
        void Start(int index);
        void Win(int index);
    }
}
