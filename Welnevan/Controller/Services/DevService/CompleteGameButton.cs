/*
 * Dev-panel action that wins the running game: it sets target progress to its total and then asks
 * the finish controller to end the game.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class CompleteGameButton : IDevButton
    {
        private readonly ICarServices Services;

        public CompleteGameButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
            if (Services.GameService.Model != null)
            {
                Services.GameService.Model.TargetController.SetProgress(Services.GameService.Model.TargetController.Progress.Total);
                // Runs after progress is full, so the finish check sees the target as reached.
                Services.GameService.Model.FinishController.FinishIfShould();
            }
        }

        public string Title()
        {
            return "Complete Game";
        }
    }
}
