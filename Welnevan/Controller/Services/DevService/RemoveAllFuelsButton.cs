/*
 * Dev-panel action that sets fuel to zero through the game state service; it is skipped while no
 * game state is loaded.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class RemoveAllFuelsButton : IDevButton
    {
        private readonly ICarServices Services;

        public RemoveAllFuelsButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            if (Services.GameStateService.GameState != null)
            {
                Services.GameStateService.SetFuelsAndDispatch(0);
            }
        }

        public string Title()
        {
            return "RemoveAllFuels";
        }
    }
}
