/*
 * Declares one method that takes a OneTimeFunnel.OneTimeEvents value.
 */
namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    public interface IOneTimeFunnel
    {
        void SendEventToLevel(OneTimeFunnel.OneTimeEvents oneTimeEvent);
    }
}
