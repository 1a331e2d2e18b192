/*
 * Drives the first tutorial stage through a counter that Update advances on each call. Init blocks
 * the board; after initDelay, Continue raises the ribbon, blends the board and shows a center
 * popup whose callback is Update. The first call logs Step01 and highlights the first helper step
 * with a bottom unmodal popup, leaving only that cell enabled, and the player's tap clears it and
 * closes that popup. The second call logs Step02, raises the view Locker, shows the final modal
 * popup and detaches. Closing that popup logs Step03 and lowers the Locker under the same key.
 */
using UnityEngine;

using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Tutorial;
using Welnevan.View;
using static Welnevan.View.CarView;


namespace Welnevan.Controller.Services.Game.Controller.Behaviours {
    public class FtueFirstBehaviour : IBehaviour {
        public const float initDelay = 0.25f;
        
        private readonly ICarServices Services;
        private IBoardModel Model;
        private IBoardView View;
        
        private IBlendDrawer BlendDrawer;
        private IHandDrawer HandDrawer;
        /// <summary>
        /// Counts Update calls: 0 draws the first step, 1 ends the stage, and later values only
        /// increment it.
        /// </summary>
        private int counter;
        /// <summary>
        /// Set in DrawStep. OnPlayerInput calls Back on it, so it relies on DrawStep having run
        /// first.
        /// </summary>
        private IBaseCarPopup Popup;

        public FtueFirstBehaviour(ICarServices services) {
            this.Services = services;
        }
        
        public void Init(IBoardModel model, IBoardView view) {
            this.Model = model;
            this.View = view;

            this.BlendDrawer = this.Services.TutorialService.BlendDrawer;
            this.HandDrawer = this.Services.TutorialService.HandDrawer;
            
            this.Model.EventService.AddListener<PlayerInputEvent>(this.OnPlayerInput);
            this.Services.ViewService.CarView.SetSettingsMode(SettingsMode.TUTORIAL);
            // Everything stays blocked until DrawStep enables only the first helper step.
            this.Model.BlockedModule.BlockAll();

            this.Services.TweenService.Delay(initDelay, this.Continue);
        }

        public void Update() {
            if(this.counter == 0) {
                this.Services.AnalyticsService.DesignEvent(GaEvent.Tutorial, "1.23_Step01");
                // Always uses helper step index 0, so HelperSteps must not be empty.
                this.DrawStep(this.Model.Data.Tutorial.HelperSteps[0]);   
            } else if(this.counter == 1) {
                this.Services.AnalyticsService.DesignEvent(GaEvent.Tutorial, "1.23_Step02");
                this.View.Locker.Increase("FtueFirstBehaviour");
                this.Services.PopupService.ShowFtueBottomModal("Ftue_Description3", this.OnLastPopupClose);
                // The Locker raised above stays up until OnLastPopupClose lowers it, which happens
                // after this behaviour has detached.
                this.Model.BehaviourController.DetachBehaviour(this);
            }
            this.counter++;
        }

        public void Destroy() {
            this.Undraw();
            this.Services.ViewService.CarView.SetSettingsMode(SettingsMode.DEFAULT);
            this.Model.EventService.RemoveListener<PlayerInputEvent>(this.OnPlayerInput);
        }

        private void Continue(ITween tween) {
            this.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.TutorialCanvas);
            this.BlendDrawer.Draw(this.View, BlendDrawerSize.Full);
            // Update doubles as this popup's close callback, so closing the popup advances the
            // counter.
            this.Services.PopupService.ShowFtueCenterModal(this.Update);
        }

        private void OnPlayerInput(PlayerInputEvent e) {
            this.Undraw();
            this.Popup.Back();
        }

        private void DrawStep(Point step) {
            this.Popup = this.Services.PopupService.ShowFtueBottomUnmodal("Ftue_Description2", () => {});
            this.BlendDrawer.Draw(step, this.View, BlendDrawerSize.Full);
            this.HandDrawer.Draw(step, this.View);
            this.Model.BlockedModule.EnableAll();
            this.Model.BlockedModule.EnableOnly(step);
        }

        private void Undraw() {
            this.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.GameCanvas);
            this.BlendDrawer.Undraw();
            this.HandDrawer.Undraw();
        }
        
        private void OnLastPopupClose() {
            this.Services.AnalyticsService.DesignEvent(GaEvent.Tutorial, "1.23_Step03");
            this.View.Locker.Decrease("FtueFirstBehaviour");
        }
    }
}
