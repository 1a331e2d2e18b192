/*
 * Runs the ambulance tutorial. Init caches the drawers, helper steps and every Target field,
 * blocks the whole board, hooks the player input and misclick events, and schedules a popup after
 * popupDelay seconds. The popup highlights the targets and loops their idle animations, and it
 * passes Update as its callback. The first Update call swaps that highlight for the first helper
 * step, and any later call detaches the behaviour. stepCounter is shared between Update and the
 * animation loop, and Destroy undoes the layer, blocking, listener and view-mode changes.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.PopupService;
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.View;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class TutorialAmbulanceBehaviour : IBehaviour
    {
        public const float popupDelay = 0.1f;

        private readonly ICarServices Services;
        private IBoardModel Model;
        private IBoardView View;

        /// <summary>
        /// Helper steps from the level's tutorial data; Update reads Steps[0], so the list needs at
        /// least one entry.
        /// </summary>
        private List<Point> Steps;
        /// <summary>
        /// Every Target field on the board, found once in Init; used for the blend and the idle
        /// animations, and cleared in Destroy.
        /// </summary>
        private List<IFieldModel> targetList;

        private IBlendDrawer BlendDrawer;
        private IHandDrawer HandDrawer;

        /// <summary>
        /// Counts Update calls; AnimateFields keeps re-arming itself only while this is still 0.
        /// </summary>
        private int stepCounter = 0;
        /// <summary>
        /// Suffix for analytics event names, pre-incremented so the first event carries 1.
        /// </summary>
        private int eventIndex = 0;
        /// <summary>
        /// True only between DrawStep and Undraw, so Undraw resets the layer and drawers just once
        /// per drawn step.
        /// </summary>
        private bool drawed = false;

        /// <summary>
        /// Pending delay that shows the popup; set back to null when it fires or when player input
        /// removes it.
        /// </summary>
        private ITween tween;

        public TutorialAmbulanceBehaviour(ICarServices services)
        {
            Services = services;
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            BlendDrawer = Services.TutorialService.BlendDrawer;
            HandDrawer = Services.TutorialService.HandDrawer;
            Steps = Model.Data.Tutorial.HelperSteps;
            targetList = Model.FinderModule.FindFields((fieldModel) =>
            {
                return fieldModel.IsTypeOf(FIELDS.Target);
            });

            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.TUTORIAL);

            // Sends event number 1 before any input arrives.
            SendNextTutorialEvent();
            Services.DataStoreService.GameHelper.Tutorial("ambulance");
            // Every field stays blocked until DrawStep opens only the helper step.
            Model.BlockedModule.BlockAll();
            Model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
            Model.EventService.AddListener<PlayerMissclickEvent>(OnPlayerMissclick);

            tween = Services.TweenService.Delay(popupDelay, ShowTutorialPopup);
        }

        private void ShowTutorialPopup(ITween obj)
        {
            tween = null;
            // Lifts the objectives panel onto the tutorial canvas so it sits with the blend;
            // Destroy moves it back to the game canvas.
            View.GuiView.ChangeLayer(GameViewElement.ObjectivesPanel, LayerType.TutorialCanvas);

            var points = targetList.ConvertAll((fieldModel) => fieldModel.Position);
            BlendDrawer.Draw(points, View);
            // Update is handed to the popup as its callback, which moves the tutorial on to the
            // helper step.
            Services.PopupService.ShowEmptyTutorial("EmptyTutorial_GoForIt", "Tutorial_AmbulanceDescription1", false, new Point(50, -90), Update);

            AnimateFields();

            Services.AnalyticsService.Helper.ShowAmbulanceTutorial();
        }

        private void AnimateFields()
        {
            // Replays each target's idle animation and re-arms itself every 0.85 seconds while
            // stepCounter is 0; after the first Update call the next pass does nothing, which ends
            // the loop.
            if (stepCounter == 0)
            {
                foreach (var field in targetList)
                {
                    field.ReplaceAnimation(GetAnimationByDirection(field.Direction));
                }

                Services.TweenService.Delay(0.85f, (tween) =>
                {
                    AnimateFields();
                });
            }
        }

        /// <summary>
        /// Maps a field direction to an idle animation: 1 gives left, 3 right, 4 up, and any other
        /// value, such as 2 or 0, gives down.
        /// </summary>
        private int GetAnimationByDirection(int direction)
        {
            if (direction == 1)
            {
                return AnimationHashes.IDLE_LEFT;
            }
            if (direction == 3)
            {
                return AnimationHashes.IDLE_RIGHT;
            }
            if (direction == 4)
            {
                return AnimationHashes.IDLE_UP;
            }
            return AnimationHashes.IDLE_DOWN;
        }

        private void OnPlayerMissclick(PlayerMissclickEvent e)
        {
            Services.DataStoreService.GameHelper.Tutorial("missclick");
        }

        private void OnPlayerInput(PlayerInputEvent e)
        {
            // Removes any pending popup delay before recording the click, clearing the drawn step
            // and sending the next analytics event.
            Services.TweenService.Remove(tween);
            tween = null;

            Services.DataStoreService.GameHelper.Tutorial("fieldclick");
            Undraw();

            SendNextTutorialEvent();
        }

        /// <summary>
        /// Reverses the changes made by Init and the popup, then logs tutorial completion with the
        /// play position cast to float and the AMBULANCE type, and empties targetList.
        /// </summary>
        public void Destroy()
        {
            View.GuiView.ChangeLayer(GameViewElement.ObjectivesPanel, LayerType.GameCanvas);
            Model.BlockedModule.EnableAll();
            View.GuiView.BoostPanel.Enable();
            Model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
            Model.EventService.RemoveListener<PlayerMissclickEvent>(OnPlayerMissclick);
            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.DEFAULT);
            Services.FacebookService.LogAppEvent("fb_mobile_tutorial_completion", (float)Services.PlayService.Position, new Dictionary<string, object>() {
                { "tutorial_behaviour", Welnevan.Model.Tutorial.TutorialType.AMBULANCE.ToString() }
            });
            targetList.Clear();
        }

        /// <summary>
        /// The first call replaces the target blend with a full blend and hand over Steps[0]; any
        /// later call detaches this behaviour from the board's behaviour controller.
        /// </summary>
        public void Update()
        {
            stepCounter++;
            if (stepCounter == 1)
            {
                BlendDrawer.Undraw();
                DrawStep(Steps[0]);
            }
            else
            {
                Model.BehaviourController.DetachBehaviour(this);
            }
        }

        private void Undraw()
        {
            if (drawed)
            {
                View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.GameCanvas);
                BlendDrawer.Undraw();
                HandDrawer.Undraw();
            }
            drawed = false;
        }

        private void DrawStep(Point tutorialStep)
        {
            // EnableAll followed by EnableOnly leaves only the tutorial step's field clickable;
            // drawed lets the next input's Undraw clear this.
            View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.TutorialCanvas);
            BlendDrawer.Draw(tutorialStep, View, BlendDrawerSize.Full);
            HandDrawer.Draw(tutorialStep, View, null);

            Model.BlockedModule.EnableAll();
            Model.BlockedModule.EnableOnly(tutorialStep);

            drawed = true;
        }

        /// <summary>
        /// Posts the tutorial category plus the Ambulance_Tutorial name with the next counter, e.g.
        /// the second call appends 2.
        /// </summary>
        private void SendNextTutorialEvent()
        {
            Services.AnalyticsService.DesignEvent(new object[] {
                GaEvent.Tutorial,
                GaEvent.Ambulance_Tutorial.ToString() + (++eventIndex)
            });
        }
    }
}
