/*
 * Runs the next-car tutorial. Init highlights the first helper step at once and schedules a popup.
 * The first Update highlights the second step with another popup, and the next Update hands play
 * back. Player input clears the highlight and sends a numbered analytics event, while misclicks
 * are only recorded. On hand-off the behaviour detaches itself, attaches a prompt behaviour,
 * unblocks the board and removes its own listeners. Destroy restores the ribbon, the boost panel
 * and the view mode and logs the tutorial's completion.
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
using System;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class TutorialNextCarBehaviour : IBehaviour
    {
        public const float popupDelay = 0.1f; 

        private readonly ICarServices Services;
        private IBoardModel Model;
        private IBoardView View;

        /// <summary>
        /// Steps[0] and Steps[1] are both drawn, so at least two helper steps are needed.
        /// </summary>
        private List<Point> Steps;

        private IBlendDrawer BlendDrawer;
        private IHandDrawer HandDrawer;

        private int stepCounter = 0;
        /// <summary>
        /// Suffix for the numbered events sent on player input, pre-incremented so the first one
        /// carries 1.
        /// </summary>
        private int eventIndex = 0;

        /// <summary>
        /// Pending delay that shows the first popup; set back to null when it fires or when input
        /// removes it.
        /// </summary>
        private ITween tween;

        public TutorialNextCarBehaviour(ICarServices services)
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

            // Drawn before the popup delay so the first step is visible straight away; DrawStep
            // also leaves only this field enabled.
            DrawStep(Steps[0]);
            // A fixed start event; numbered events begin only with player input.
            Services.AnalyticsService.DesignEvent(new object[] { GaEvent.Tutorial, "BuildBoardStart" });
            Model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
            Model.EventService.AddListener<PlayerMissclickEvent>(OnPlayerMissclick);

            tween = Services.TweenService.Delay(popupDelay, ShowTutorialPopup);
        }

        public void Destroy()
        {
            // Undraw runs even if nothing is drawn, since this class keeps no drawn flag.
            Undraw();

            View.GuiView.BoostPanel.Enable();
            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.DEFAULT);
            Services.FacebookService.LogAppEvent("fb_mobile_tutorial_completion", (float)Services.PlayService.Position, new Dictionary<string, object>() {
                { "tutorial_behaviour", Welnevan.Model.Tutorial.TutorialType.NEXT_CAR.ToString() }
            });
        }

        public void Update()
        {
            // Post-increment: the first call sees 0 and leaves stepCounter at 1; every later call
            // takes the else branch.
            if (stepCounter++ == 0)
            {
                Services.PopupService.ShowNextCarTutorial("NextCarTutorialPopup_SecondDesc", false, new Point());
                DrawStep(Steps[1]);
            }
            else
            {
                // Listeners are removed here rather than in Destroy, so input after the hand-off
                // no longer clears highlights or sends events.
                Model.BehaviourController.DetachBehaviour(this);
                AddPromptBehaviour();
                Model.BlockedModule.EnableAll();
                Model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
                Model.EventService.RemoveListener<PlayerMissclickEvent>(OnPlayerMissclick);
            }
        }

        private void OnPlayerInput(PlayerInputEvent e)
        {
            // Removes any pending popup delay before recording the click and clearing the drawn
            // step.
            Services.TweenService.Remove(tween);
            tween = null;

            Services.DataStoreService.GameHelper.Tutorial("fieldclick");
            Undraw();
            SendNextTutorialEvent();
        }

        private void OnPlayerMissclick(PlayerMissclickEvent e)
        {
            Services.DataStoreService.GameHelper.Tutorial("missclick");
        }

        private void DrawStep(Point tutorialStep)
        {
            View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.TutorialCanvas);
            // Also sets the ribbon panel's sorting order to 10, which Undraw does not reset.
            View.GuiView.ChangeSortingOrder(GameViewElement.RibbonPanel, 10);
            BlendDrawer.Draw(tutorialStep, View, BlendDrawerSize.Full);
            HandDrawer.Draw(tutorialStep, View, null);

            Model.BlockedModule.EnableAll();
            Model.BlockedModule.EnableOnly(tutorialStep);
        }

        private void Undraw()
        {
            // Returns the ribbon panel to the game canvas and clears both drawers, with no check
            // on whether anything was drawn.
            View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.GameCanvas);
            BlendDrawer.Undraw();
            HandDrawer.Undraw();
        }

        private void SendNextTutorialEvent()
        {
            Services.AnalyticsService.DesignEvent(new object[] {
                GaEvent.Tutorial,
                GaEvent.NextCarTutorialB.ToString() + (++eventIndex)
            });
        }

        private void AddPromptBehaviour()
        {
            // The prompt gets one copy of point (7, 2) per move left, e.g. 4 moves give four equal
            // points.
            Model.BehaviourController.AttachBehaviour(new TutorialPromptBehaviour(Services, CreatePoints(Model.MovesLeftController.Count, new Point(7, 2))));
        }

        private void ShowTutorialPopup(ITween tw)
        {
            tween = null;
            Services.PopupService.ShowNextCarTutorial("NextCarTutorialPopup_FirstDesc", true, new Point());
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
