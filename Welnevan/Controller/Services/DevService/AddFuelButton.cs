/*
 * Dev-panel action that raises the stored fuel count by one through the game state service, which
 * also dispatches the change.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class AddFuelButton : IDevButton
    {
        private readonly ICarServices Services;

        public AddFuelButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            // Skipped while no game state is loaded, because the current fuel count is read from
            // it.
            if (Services.GameStateService.GameState != null)
            {
                Services.GameStateService.SetFuelsAndDispatch(Services.GameStateService.GameState.stats.fuels + 1);
            }
        }

        public string Title()
        {
            return "AddFuel";
        }
    }
}
