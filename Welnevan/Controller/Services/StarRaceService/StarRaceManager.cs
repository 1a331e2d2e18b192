/*
 * A timed-event manager for the star race whose refresh is handed to the star race service.
 */
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.StarRaceService
{
    public class StarRaceManager : TimedEventManager<StarRace>
    {
        public StarRaceManager(ICarServices services) : base(services)
        {
        }

        protected override void Refresh()
        {
            Services.StarRaceService.Refresh();
        }
    }
}
