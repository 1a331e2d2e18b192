/*
 * Runs the empty-target tutorial as five stages of popups and highlighted helper steps, and ends
 * with a prompt behaviour once play is handed back. Init blocks the board, hooks the input,
 * misclick and game-finish events, and schedules the first popup. Each Update call advances
 * stepCounter by one stage, and the three ShowTutorialPopup methods pass Update as their callback.
 * Player input clears the current highlight and any attached prompt. Game finish sends a final
 * analytics event marked by whether the targets were completed, then detaches the behaviour. All
 * events share one counter.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.View;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class TutorialEmptyBehaviour : IBehaviour
    {
        public const float popupDelay = 0.1f;

        private readonly ICarServices Services;
        private IBoardModel Model;
        private IBoardView View;

        /// <summary>
        /// Helper steps from the level data; stages 2 and 3 draw Steps[0] and Steps[1], so at least
        /// two entries are needed.
        /// </summary>
        private List<Point> Steps;

        private IBlendDrawer BlendDrawer;
        private IHandDrawer HandDrawer;

        private int stepCounter = 0;
        private int eventIndex = 0;
        private bool drawed = false;

        /// <summary>
        /// Prompt behaviour attached at stage 5; it is detached and set to null on player input or
        /// Destroy, so it is detached once at most.
        /// </summary>
        private TutorialPromptBehaviour prompt = null;
        private ITween tween;

        public TutorialEmptyBehaviour(ICarServices services)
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

            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.TUTORIAL);

            // Sends event 1 with no suffix.
            SendNextTutorialEvent("");

            Services.DataStoreService.GameHelper.Tutorial("empty");
            Model.BlockedModule.BlockAll();
            Model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
            Model.EventService.AddListener<PlayerMissclickEvent>(OnPlayerMissclick);
            // Game finish is the only handler in this class that detaches it.
            Model.EventService.AddListener<GameFinishEvent>(OnGameFinished);

            tween = Services.TweenService.Delay(popupDelay, ShowTutorialPopup);
        }

        public void Destroy()
        {
            // Detaches the prompt if it is still attached, then removes all three listeners that
            // Init added.
            if (prompt != null)
            {
                Model.BehaviourController.DetachBehaviour(prompt);
                prompt = null;
            }

            Model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
            Model.EventService.RemoveListener<PlayerMissclickEvent>(OnPlayerMissclick);
            Model.EventService.RemoveListener<GameFinishEvent>(OnGameFinished);
        }

        public void Update()
        {
            // Each call advances one stage: 1 schedules the second popup; 2 and 3 show next-car
            // popups and highlight Steps[0], then Steps[1]; 4 blocks the board again and schedules
            // the fifth popup; 5 restores the default view mode, unblocks the board and attaches
            // the prompt. Calls after 5 do nothing. Stages 1 to 5 send events 2 to 6.
            stepCounter++;
            if (stepCounter == 1)
            {
                tween = Services.TweenService.Delay(popupDelay, ShowTutorialPopup2);
                SendNextTutorialEvent();
            }
            else if (stepCounter == 2)
            {
                Services.PopupService.ShowNextCarTutorial("EmptyTutorialPopup_ThirdDesc", true, new Point(0, -150));
                Services.AnalyticsService.Helper.FirstTutorialStepDisplay(3);
                DrawStep(Steps[0]);
                SendNextTutorialEvent();
            }
            else if (stepCounter == 3)
            {
                Services.PopupService.ShowNextCarTutorial("EmptyTutorialPopup_FourthDesc", true, new Point(0, -300));
                Services.AnalyticsService.Helper.FirstTutorialStepDisplay(4);
                DrawStep(Steps[1]);
                SendNextTutorialEvent();
            }
            else if (stepCounter == 4)
            {
                // Blocks every field again for the fifth popup, replacing the single opening that
                // DrawStep left.
                Model.BlockedModule.BlockAll();
                tween = Services.TweenService.Delay(popupDelay, ShowTutorialPopup3);
                SendNextTutorialEvent();
            }
            else if (stepCounter == 5)
            {
                Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.DEFAULT);
                Model.BlockedModule.EnableAll();
                AddPromptBehaviour();
                SendNextTutorialEvent();
            }
        }

        /// <summary>
        /// Any board input removes the prompt, drops any pending popup delay and clears the
        /// highlight; it does not advance stepCounter itself.
        /// </summary>
        private void OnPlayerInput(PlayerInputEvent e)
        {
            if (prompt != null)
            {
                Model.BehaviourController.DetachBehaviour(prompt);
                prompt = null;
            }

            Services.TweenService.Remove(tween);
            tween = null;

            Services.DataStoreService.GameHelper.Tutorial("fieldclick");
            Undraw();
        }

        private void OnPlayerMissclick(PlayerMissclickEvent e)
        {
            Services.DataStoreService.GameHelper.Tutorial("missclick");
        }

        private void OnGameFinished(GameFinishEvent e)
        {
            // Appends a if the targets are complete and b otherwise, e.g. after all five stages
            // this sends event 7a or 7b.
            SendNextTutorialEvent(Model.TargetController.IsComplete() ? "a" : "b");
            Services.FacebookService.LogAppEvent("fb_mobile_tutorial_completion", (float)Services.PlayService.Position, new Dictionary<string, object>() {
                { "tutorial_behaviour", Welnevan.Model.Tutorial.TutorialType.EMPTY_TARGET.ToString() }
            });

            Model.BehaviourController.DetachBehaviour(this);
        }

        private void DrawStep(Point tutorialStep)
        {
            View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.TutorialCanvas);
            BlendDrawer.Draw(tutorialStep, View, BlendDrawerSize.Full);
            HandDrawer.Draw(tutorialStep, View, null);

            // EnableAll followed by EnableOnly leaves only the step's field clickable.
            Model.BlockedModule.EnableAll();
            Model.BlockedModule.EnableOnly(tutorialStep);

            drawed = true;
        }

        private void Undraw()
        {
            // Guarded by drawed so repeated input does not reset the layer or drawers a second
            // time.
            if (drawed)
            {
                View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.GameCanvas);
                BlendDrawer.Undraw();
                HandDrawer.Undraw();
            }
            drawed = false;
        }

        /// <summary>
        /// option follows the counter in the event name; the default empty string adds nothing.
        /// </summary>
        private void SendNextTutorialEvent(string option=""){
            Services.AnalyticsService.DesignEvent(new object[] { 
                GaEvent.Tutorial,
                GaEvent.CleanCarsTutorial.ToString() + (++eventIndex) + option
            }); 
        }

        private void AddPromptBehaviour()
        {
            // The prompt gets one copy of point (6, 4) per move left, e.g. 3 moves give three
            // equal points.
            var size = new Point(6, 4);
            prompt = new TutorialPromptBehaviour(Services, CreatePoints(Model.MovesLeftController.Count, size));
            Model.BehaviourController.AttachBehaviour(prompt);
        }

        private void ShowTutorialPopup(ITween tw)
        {
            tween = null;
            Services.PopupService.ShowEmptyTutorial("EmptyTutorial_GoForIt", "EmptyTutorialPopup_FirstDesc", false, new Point(0, -35), Update);
            Services.AnalyticsService.Helper.FirstTutorialStepDisplay(1);
        }

        private void ShowTutorialPopup2(ITween tw)
        {
            tween = null;
            // Shows the ribbon and places a car of the colour controller's current colour in it
            // before the second popup appears.
            View.GuiView.RibbonPanel.ShowRibbon();
            View.GuiView.RibbonPanel.Animator.ReplaceCar(Model.ColorController.Get());
            Services.PopupService.ShowEmptyTutorial("LevelWinPopup_ButtonNext", "EmptyTutorialPopup_SecondDesc", false, new Point(0, -375), Update);
            Services.AnalyticsService.Helper.FirstTutorialStepDisplay(2);
        }

        private void ShowTutorialPopup3(ITween tw)
        {
            tween = null;
            Services.PopupService.ShowEmptyTutorial("LevelWinPopup_ButtonNext", "EmptyTutorialPopup_FifthDesc", false, new Point(0, -375), Update);
            Services.AnalyticsService.Helper.FirstTutorialStepDisplay(5);
        }

        /// <summary>
        /// Returns count copies of point; a count of 0 gives an empty list, and a negative count
        /// makes the List constructor throw.
        /// </summary>
        private List<Point> CreatePoints(int count, Point point)
        {
            var list = new List<Point>(count);
            for (int i = 0; i < count; ++i)
            {
                list.Add(point);
            }
            return list;
        }
    }
}
