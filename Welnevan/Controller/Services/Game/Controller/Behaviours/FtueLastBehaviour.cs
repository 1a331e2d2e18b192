/*
 * Runs a tutorial step that waits for the player to tap one of the level's helper step positions.
 * Init shows a small unmodal popup and listens for player input and game finish. A tap on a helper
 * step logs success, clears the highlight, unblocks the board, stops listening for input and
 * dequeues the color controller on the next update. Any other tap logs an error and sets a flag
 * that makes the next Update highlight a helper step and limit input to it. Destroy clears the
 * highlight, restores the default settings mode and removes both listeners.
 */
using System;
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
using Welnevan.Utils;


namespace Welnevan.Controller.Services.Game.Controller.Behaviours {
    public class FtueLastBehaviour : IBehaviour {
        private readonly ICarServices Services;
        private IBoardModel Model;
        private IBoardView View;
        
        private IBlendDrawer BlendDrawer;
        private IHandDrawer HandDrawer;
        private IBaseCarPopup Popup;
        /// <summary>
        /// Set by a wrong tap and cleared by Update once the highlight is drawn, so the forced
        /// highlight comes from Update rather than from inside the input handler.
        /// </summary>
        private bool shoudldForceMove;

        public FtueLastBehaviour(ICarServices services) {
            this.Services = services;
        }

        public void Init(IBoardModel model, IBoardView view) {
            this.Model = model;
            this.View = view;

            this.BlendDrawer = this.Services.TutorialService.BlendDrawer;
            this.HandDrawer = this.Services.TutorialService.HandDrawer;

            this.Model.EventService.AddListener<PlayerInputEvent>(this.OnPlayerInput);
            this.Model.EventService.AddListener<GameFinishEvent>(this.OnGameFinish);
            
            this.Services.ViewService.CarView.SetSettingsMode(SettingsMode.TUTORIAL);

            // The close callback is empty; the popup is closed only from OnGameFinish through
            // Back.
            this.Popup = this.Services.PopupService.ShowFtueBottomUmodalSmall("Ftue_Description7", () => {});
        }

        public void Update() {
            if(this.shoudldForceMove) {
                this.DrawStep(this.Model.Data.Tutorial.HelperSteps.RandomElement());
                this.shoudldForceMove = false;
            }
        }

        public void Destroy() {
            this.Undraw();
            this.Services.ViewService.CarView.SetSettingsMode(SettingsMode.DEFAULT);
            this.Model.EventService.RemoveListener<GameFinishEvent>(this.OnGameFinish);
            this.Model.EventService.RemoveListener<PlayerInputEvent>(this.OnPlayerInput);
        }

        private void OnPlayerInput(PlayerInputEvent e) {
            if(this.Model.Data.Tutorial.HelperSteps.Contains(e.position)) {
                this.Services.AnalyticsService.DesignEvent(GaEvent.Tutorial, "1.23_Step07");
                this.Undraw();
                this.Model.BlockedModule.EnableAll();
                // Only the first correct tap is handled; after this, further taps neither log
                // events nor force highlights.
                this.Model.EventService.RemoveListener<PlayerInputEvent>(this.OnPlayerInput);
                // Dequeue is deferred through CallOnNextUpdate instead of running inside the input
                // event.
                this.Services.TweenService.CallOnNextUpdate((ITween t) => {
                    this.Model.ColorController.Dequeue();
                });
            } else {
                this.Services.AnalyticsService.DesignEvent(GaEvent.Tutorial, "1.23_Step07Error");
                this.shoudldForceMove = true;
            }
        }
        
        private void OnGameFinish(GameFinishEvent e) {
            this.Popup.Back();
        }

        private void DrawStep(Point step) {
            // The ribbon panel stays on the tutorial canvas for as long as the highlight is shown.
            // Undraw moves it back to the game canvas, so the two calls must stay paired.
            this.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.TutorialCanvas);
            this.BlendDrawer.Draw(step, this.View, BlendDrawerSize.Full);
            this.HandDrawer.Draw(step, this.View);
            this.Model.BlockedModule.EnableAll();
            // EnableAll runs before EnableOnly. The other tutorial behaviours use the same pair
            // whenever a single cell is highlighted.
            this.Model.BlockedModule.EnableOnly(step);
        }

        private void Undraw() {
            this.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.GameCanvas);
            this.BlendDrawer.Undraw();
            this.HandDrawer.Undraw();
        }
    }
}
