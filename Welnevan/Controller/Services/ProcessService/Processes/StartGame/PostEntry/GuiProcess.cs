/*
 * Shows the start-of-board GUI. It applies a blend over the car view, initializes the board view,
 * plays the banner and shows the current car. The process completes only when the banner callback
 * fires, and that callback also removes the blend.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.View;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry
{
    public class GuiProcess : IProcess
    {
        private readonly IBoardView View;
        private readonly IBoardModel Model;
        private readonly ICarView CarView;
        private bool completed;
        private bool isFirstEnter = true;

        public GuiProcess(IBoardView view, IBoardModel model, ICarView carView)
        {
            View = view;
            Model = model;
            CarView = carView;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            // Any later Process calls made while waiting for the banner do nothing, so the banner
            // and car are shown once.
            if (isFirstEnter)
            {
                CarView.ShowBlend(0.4f, 0, 0, 0);
                View.Init();
                View.ShowBaner(OnBanerAnimationFinished);
                View.ShowCar(Model.ColorController.Get());
                isFirstEnter = false;
            }
        }

        private void OnBanerAnimationFinished()
        {
            CarView.HideBlend();
            completed = true;
        }
    }
}
