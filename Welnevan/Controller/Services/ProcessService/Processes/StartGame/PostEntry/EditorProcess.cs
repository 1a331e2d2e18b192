/*
 * Enables the boost panel and refreshes the model's idle animations, completing within the first
 * Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry
{
    public class EditorProcess : IProcess
    {
        private readonly IBoardView View;
        private readonly IBoardModel Model;
        private bool completed;

        public EditorProcess(IBoardView view, IBoardModel model)
        {
            View = view;
            Model = model;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            View.GuiView.BoostPanel.Enable();
            Model.IdleAnimationController.Refresh();
            completed = true;
        }
    }
}
