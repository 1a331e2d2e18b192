/*
 * Shows a tutorial popup whose text and analytics event depend on the tutorial type, and after a
 * delay draws a hand over one helper step. Only FTUE_SECOND, FTUE_THIRD and FTUE_FOURTH are
 * mapped; any other type throws from Init when the description is looked up. Player input either
 * cancels the pending hand tween or removes a hand already drawn. Update raises the view Locker,
 * logs the type's event, closes the popup and detaches. The popup's close callback lowers the
 * Locker under the same key and also detaches. Destroy removes the hand, restores the default
 * settings mode and drops the input listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Tutorial;
using Welnevan.View;
using static Welnevan.View.CarView;


using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Utils;
namespace Welnevan.Controller.Services.Game.Controller.Behaviours {
    public class FtuePromptBehaviour : IBehaviour {
        /// <summary>
        /// Delay passed to TweenService.Delay before the hand appears.
        /// </summary>
        public const float handDelay = 3f;
        private readonly ICarServices Services;
        private readonly TutorialType TutorialType;
        
        private IBoardModel Model;
        private IBoardView View;

        private IBlendDrawer BlendDrawer;
        private IHandDrawer HandDrawer;

        private IBaseCarPopup Popup;
        /// <summary>
        /// Holds the pending hand tween. It becomes null once the hand has been drawn or the tween
        /// cancelled, which is how OnPlayerInput tells the two cases apart.
        /// </summary>
        private ITween Tween;

        public FtuePromptBehaviour(ICarServices services, TutorialType tutorialType) {
            this.Services = services;
            this.TutorialType = tutorialType;
        }
        
        public void Init(IBoardModel model, IBoardView view) {
            this.Model = model;
            this.View = view;
            
            this.BlendDrawer = this.Services.TutorialService.BlendDrawer;
            this.HandDrawer = this.Services.TutorialService.HandDrawer;

            this.Model.EventService.AddListener<PlayerInputEvent>(this.OnPlayerInput);
            this.Services.ViewService.CarView.SetSettingsMode(SettingsMode.TUTORIAL);

            this.Popup = this.Services.PopupService.ShowFtueBottomUmodalSmall(this.GetDescriptionByType(), () => {
                this.View.Locker.Decrease("FtuePromptBehaviour");
                this.Model.BehaviourController.DetachBehaviour(this);
            });
            this.Tween = this.Services.TweenService.Delay(handDelay, (ITween t) => {
                // Cleared before drawing, so a later input takes the undraw branch instead of
                // removing a finished tween.
                this.Tween = null;
                this.HandDrawer.Draw(this.Model.Data.Tutorial.HelperSteps.RandomElement(), this.View);
            });
        }

        public void Update() {
            this.View.Locker.Increase("FtuePromptBehaviour");
            this.Services.AnalyticsService.DesignEvent(GaEvent.Tutorial, this.GetEventNameByType());
            this.Popup.Back();
            this.Model.BehaviourController.DetachBehaviour(this);
        }

        public void Destroy() {
            this.HandDrawer.Undraw();
            this.Services.ViewService.CarView.SetSettingsMode(SettingsMode.DEFAULT);
            this.Model.EventService.RemoveListener<PlayerInputEvent>(this.OnPlayerInput);
        }

        private void OnPlayerInput(PlayerInputEvent e) {
            // Example: input after the delay finds Tween null and undraws the hand, while input
            // before it removes the tween, so no hand is ever drawn.
            if(this.Tween == null) {
                this.HandDrawer.Undraw();
            } else {
                this.Services.TweenService.Remove(this.Tween);
                this.Tween = null;
            }
        }

        /// <summary>
        /// Maps FTUE_SECOND, FTUE_THIRD and FTUE_FOURTH to Ftue_Description4, 5 and 6.
        /// GetEventNameByType keeps the same order for Step04 to Step06.
        /// </summary>
        private string GetDescriptionByType() {
            if(this.TutorialType == TutorialType.FTUE_SECOND) {
                return "Ftue_Description4";
            }
            if(this.TutorialType == TutorialType.FTUE_THIRD) {
                return "Ftue_Description5";
            }
            if(this.TutorialType == TutorialType.FTUE_FOURTH) {
                return "Ftue_Description6";
            }
            throw new Exception(typeof(FtuePromptBehaviour).ToString() + " does not handle " + this.TutorialType.ToString());
        }

        private string GetEventNameByType() {
            if(this.TutorialType == TutorialType.FTUE_SECOND) {
                return "1.23_Step04";
            }
            if(this.TutorialType == TutorialType.FTUE_THIRD) {
                return "1.23_Step05";
            }
            if(this.TutorialType == TutorialType.FTUE_FOURTH) {
                return "1.23_Step06";
            }
            throw new Exception(typeof(FtuePromptBehaviour).ToString() + " does not handle " + this.TutorialType.ToString());
        }
    }
}
