/*
 * Car event carrying the clicked boost type for BoostClicked dispatches.
 */
using Welnevan.Model;
namespace Welnevan.Controller.Services.EventService
{
    public class BoostClickedEvent : CarEvent
    {
        public BoostType type;
    }
}
