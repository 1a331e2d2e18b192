/*
 * Runs the boost-bar tutorial as two popups around an extra boost. Init blocks and dims the board,
 * raises the score panel and shows the first popup. Closing that popup unblocks the board and
 * subscribes to the extra-boost event. Receiving a boost moves step from 0 to 1, and the next
 * Update then shows the second popup, whose close detaches the behaviour. Update detaches early if
 * the targets are complete, the moves run out, or ArrowModule.IsAnyEmpty is false.
 */
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.PopupService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    using AnalyticsService;

    public class TutorialGarageBehaviour : IBehaviour
    {
        public const float popupDelay = 0.1f;

        private readonly ICarServices Services;
        private IBoardModel Model;
        private IBoardView View;
        private int eventIndex = 0;
        /// <summary>
        /// 0 until an extra boost arrives, 1 until Update shows the second popup, then 2.
        /// </summary>
        private int step = 0;

        public TutorialGarageBehaviour(ICarServices services)
        {
            Services = services;
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            Model.BlockedModule.BlockAll();
            View.CarView.ShowBlend(0.4f, 0f, 0f, 0f);
            View.GuiView.ChangeLayer(GameViewElement.ScorePanel, LayerType.TutorialCanvas);
            Services.PopupService.ShowMechanicTutorial("BoostBarTutorial_Description_01", OnFirstPopupClosed);
            SendNextTutorialEvent();
        }

        public void Destroy()
        {
            // Unsubscribes only at step 0, because ExtraBoostReceived already unsubscribed when it
            // raised step; removing a handler that was never added is a no-op for a C# delegate.
            if(step == 0)
                Model.ExtraBoostController.OnExtraBoost -= ExtraBoostReceived;
        }

        public void Update()
        {
            // The end conditions are checked before step, so a finished or stuck board detaches
            // without showing the second popup.
            if (Model.TargetController.IsComplete() 
                || !Model.MovesLeftController.HasMoreMoves() 
                || !Model.ArrowModule.IsAnyEmpty())
            {
                Model.BehaviourController.DetachBehaviour(this);
            }
            else if(step == 1)
            {
                SpawnSecPopup();
                step++;
            }
        }

        private void OnFirstPopupClosed()
        {
            Model.ExtraBoostController.OnExtraBoost += ExtraBoostReceived;
            View.GuiView.ChangeLayer(GameViewElement.ScorePanel, LayerType.GameCanvas);
            View.GuiView.BoostPanel.Enable();
            Model.BlockedModule.EnableAll();
            View.CarView.HideBlend();
            SendNextTutorialEvent();
        }

        private void ExtraBoostReceived()
        {
            // Unsubscribes at once so that only the first extra boost advances step.
            Model.ExtraBoostController.OnExtraBoost -= ExtraBoostReceived;
            step++;
        }

        private void SpawnSecPopup()
        {
            View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.TutorialCanvas);
            Model.BlockedModule.BlockAll();
            View.CarView.ShowBlend(0.4f, 0f, 0f, 0f);
            Services.PopupService.ShowMechanicTutorial("BoostBarTutorial_Description_02", OnSecPopupClosed);
            SendNextTutorialEvent();
        }

        private void OnSecPopupClosed()
        {
            Model.BlockedModule.EnableAll();
            View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.GameCanvas);
            View.CarView.HideBlend();
            SendNextTutorialEvent();
            Model.BehaviourController.DetachBehaviour(this);
        }

        /// <summary>
        /// Sends events 1 to 4: at the first popup, at its close, at the second popup and at its
        /// close.
        /// </summary>
        private void SendNextTutorialEvent()
        {
            Services.AnalyticsService.DesignEvent(new object[] {
                GaEvent.Tutorial,
                GaEvent.BoostBar_Tutorial.ToString() + (++eventIndex)
            });
        }
    }
}
