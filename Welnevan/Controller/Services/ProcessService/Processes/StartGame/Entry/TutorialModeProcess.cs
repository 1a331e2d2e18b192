/*
 * One-step process that switches the car view into tutorial settings mode when the board's
 * tutorial has at least one helper step, and completes on its first call either way.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model.Game.Board;
using Welnevan.View;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry
{
    public class TutorialModeProcess : IProcess
    {
        private readonly ICarServices Services;
        private readonly IBoardModel Model;
        private bool completed;

        public TutorialModeProcess(ICarServices services, IBoardModel model)
        {
            Services = services;
            Model = model;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            if (HasHelperSteps(Model.Data.Tutorial))
            {
                Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.TUTORIAL);
            }

            completed = true;
        }

        private bool HasHelperSteps(BoardTutorial tutorial)
        {
            // A missing tutorial, a missing step list and an empty list all count as having no
            // helper steps.
            return tutorial != null && tutorial.HelperSteps != null && tutorial.HelperSteps.Count > 0;
        }
    }
}
