/*
 * Car event carrying the chosen boost type for BoostChoice dispatches.
 */
using Welnevan.Model;

namespace Welnevan.Controller.Services.EventService
{
    public class BoostChoiceEvent : CarEvent
    {
        public BoostType type;
    }
}
