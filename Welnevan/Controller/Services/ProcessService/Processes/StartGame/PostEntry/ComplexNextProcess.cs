/*
 * Copies state from the previous board's model into the new one: boost level, score, continue
 * indexes and a non-empty bonus stack. It then shows the current car. The process completes within
 * its first Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry
{
    public class ComplexNextProcess : IProcess
    {
        private readonly IBoardView View;
        private readonly IBoardModel Model;
        private readonly IBoardModel PreviousModel;
        private bool completed;

        public ComplexNextProcess(IBoardView view, IBoardModel model, IBoardModel previousModel)
        {
            View = view;
            Model = model;
            PreviousModel = previousModel;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            View.Init();
            // The previous model's ExtraBoostController is read without a check, so it has to
            // exist whenever the new model has one.
            if (Model.ExtraBoostController != null)
            {
                Model.ExtraBoostController.SetBoostLevel(PreviousModel.ExtraBoostController.BoostLevel);
            }
            View.GuiView.StarBar.DeactivateStars();
            Model.ScoreController.SetScore(PreviousModel.ScoreController.Score);

            Model.ContinuesController.Index = PreviousModel.ContinuesController.Index;
            Model.ContinuesController.PaidIndex = PreviousModel.ContinuesController.PaidIndex;
            // An empty previous bonus stack leaves the new model's own stack in place.
            if (PreviousModel.ColorController.BonusStack.Count != 0)
            {
                Model.ColorController.BonusStack = PreviousModel.ColorController.BonusStack;
            }
            // The car is shown only after the bonus stack may have been replaced, so it reflects
            // the carried-over colors.
            View.ShowCar(Model.ColorController.Get());

            completed = true;
        }
    }
}
