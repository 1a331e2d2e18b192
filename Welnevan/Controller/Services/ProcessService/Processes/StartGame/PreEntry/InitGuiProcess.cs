/*
 * Sets up the in-game GUI from the board model: the target, the starting moves, the total progress
 * and a disabled boost panel. For levels with an empty target it then hides the target-related
 * panels.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class InitGuiProcess : IProcess
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private bool completed;

        public InitGuiProcess(IBoardModel model, IBoardView view)
        {
            this.Model = model;
            this.View = view;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            View.GuiView.SetupTarget(Model.Target);
            View.GuiView.RibbonPanel.MovesLeftAnimator.SetMoves(Model.Data.Moves);
            View.GuiView.SetTotalProgress(GetTotalProgress());
            View.GuiView.BoostPanel.Disable();

            if (Model.Target.isEmpty())
            {
                // The ribbon is hidden only when an empty-target level also runs the empty-target
                // tutorial; other empty-target levels keep it.
                if (Model.Data.Tutorial != null
                    && Model.Data.Tutorial.Type == Welnevan.Model.Tutorial.TutorialType.EMPTY_TARGET)
                {
                    View.GuiView.RibbonPanel.HideRibbon();
                }

                View.GuiView.BoostPanel.Hide();
                View.GuiView.HideTopPanelObjectives();
                View.GuiView.HideTopPanelScore();
            }
            completed = true;
        }

        /// <summary>
        /// Train targets count as a single goal, so total progress is 1; every other target uses
        /// the level data's target parameter.
        /// </summary>
        protected virtual int GetTotalProgress()
        {
            return Model.Target.isTrain() ? 1 : Model.Data.Target.parameter;
        }
    }
}
