/*
 * Sends each OneTimeEvents value to analytics at most once per stored record, together with the
 * current level. The record is read in the constructor, or created fresh, and the name is stored
 * and saved before the event goes out.
 */
using Welnevan.Model.Services;

namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    public class OneTimeFunnel : IOneTimeFunnel
    {
        public enum OneTimeEvents
        {
            FirstNoLifeWindow,
            FirstNoCoinWindow
        }

        private readonly ICarServices Services;
        private readonly OneTimeFunnelModel Model;

        public OneTimeFunnel(ICarServices services)
        {
            Services = services;
            Model = Services.LocalStorageService.DoesExist<OneTimeFunnelModel>()
                ? Services.LocalStorageService.Load<OneTimeFunnelModel>()
                : new OneTimeFunnelModel();
        }

        public void SendEventToLevel(OneTimeEvents oneTimeEvent)
        {
            string name = oneTimeEvent.ToString();
            // The enum member's name is the key, so renaming a member makes it count as a new,
            // unsent event.
            if (Model.events.Contains(name))
            {
                return;
            }

            Model.events.Add(name);
            Services.LocalStorageService.Save(Model);
            Services.AnalyticsService.DesignEvent(name, Services.GameStateService.Level);
        }
    }
}
