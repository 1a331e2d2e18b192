/*
 * Dev-panel action that loses the running game by draining every remaining move one Decrease call
 * at a time and then running the finish check.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class FailGameButton : IDevButton
    {
        private readonly ICarServices Services;

        public FailGameButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
            if (Services.GameService.Model != null)
            {
                // Loops until Count reaches zero, so it relies on each Decrease call lowering
                // Count.
                while (Services.GameService.Model.MovesLeftController.Count > 0)
                {
                    Services.GameService.Model.MovesLeftController.Decrease();
                }

                Services.GameService.Model.FinishController.FinishIfShould();
            }
        }

        public string Title()
        {
            return "Fail Game";
        }
    }
}
