/*
 * Declares level start, conquered and failed reports by index, plus a FailCount.
 */
namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    public interface ILevelFunnel
    {
        int FailCount { get; }
        void Start(int index);
        void Conquered(int index);
        void Failed(int index);
    }
}
