/*
 * Runs a scripted tutorial on the board. Each Update spotlights the next point in Steps with a
 * blend overlay and a hand, and unblocks only that cell, until the list runs out. Init registers
 * input and missclick listeners, switches the car view to tutorial settings and draws the first
 * step. Player input only undraws and logs, so moving to the next step waits for the next Update
 * call. After the last step it re-enables the board and boost panel, detaches itself and, for one
 * level Id, attaches a TutorialPromptBehaviour.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Controller.Utils;
using Welnevan.Model.Tutorial;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class TutorialBehaviour : IBehaviour
    {
        private readonly ICarServices Services;
        private readonly List<Point> Steps;
        private IBoardModel Model;
        private IBoardView View;
        private IBlendDrawer BlendDrawer;
        private IHandDrawer HandDrawer;
        /// <summary>
        /// Index of the next step to draw. Update increments it after drawing, so it stays one
        /// ahead of the step on screen.
        /// </summary>
        private int stepCounter;

        public TutorialBehaviour(ICarServices services, List<Point> steps)
        {
            Services = services; 
            Steps = steps;
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            stepCounter = 0;
            Model = model;
            View = view;
            BlendDrawer = Services.TutorialService.BlendDrawer;
            HandDrawer = Services.TutorialService.HandDrawer;
            Model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
            Model.EventService.AddListener<PlayerMissclickEvent>(OnPlayerMissclick);
            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.TUTORIAL);

            // Must run after Model is assigned, because IsSecondTutorial reads Model.Data.
            SendDataStoreEventIfShould();
            
            // Draws Steps[0] right away and leaves stepCounter at 1.
            Update();
        }

        public void Update()
        {
            // With two steps, the Init call draws step 0 and the next call draws step 1. The third
            // call, with stepCounter at 2, takes the finishing branch. An empty list finishes on
            // the Init call itself.
            if (Steps.Count > stepCounter)
            {
                DrawStep(Steps[stepCounter]);
            }
            else
            {
                Model.BlockedModule.EnableAll();
                View.GuiView.BoostPanel.Enable();

                View.GuiView.HazeParentToGameCanvas();
                Model.BehaviourController.DetachBehaviour(this);

                AttachTutorialPromptIfShould();
            }

            // Also runs in the finishing branch, so stepCounter ends one past Steps.Count.
            stepCounter ++;
        }

        public void Destroy()
        {
            Undraw();
            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.DEFAULT);
            Model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
            // Logs the completion event with the play position and the DEFAULT tutorial type. Only
            // the input and missclick listeners are removed here.
            Services.FacebookService.LogAppEvent("fb_mobile_tutorial_completion", (float?)Services.PlayService.Position, new Dictionary<string, object>{
                { "tutorial_behaviour", TutorialType.DEFAULT.ToString() }
            });
            Model.EventService.RemoveListener<PlayerMissclickEvent>(OnPlayerMissclick);
        }

        private void OnPlayerInput(PlayerInputEvent e)
        {
            Undraw();
            Services.DataStoreService.GameHelper.Tutorial("fieldclick");
            // stepCounter already points past the drawn step, so after the first step it reports
            // 1, the one-based number of the step just answered.
            Services.FunnelService.FtueFunnel.TutorialBehaviourStep(stepCounter);
        }

        private void DrawStep(Point tutorialStep)
        {
            View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerService.LayerType.TutorialCanvas);
            BlendDrawer.Draw(tutorialStep, View, BlendDrawerSize.Full);
            HandDrawer.Draw(tutorialStep, View);
            // Only the spotlighted cell accepts input during the step.
            Model.BlockedModule.EnableOnly(tutorialStep);
        }

        private void Undraw()
        {
            // Puts the ribbon panel back on the game canvas, reversing the layer change made in
            // DrawStep.
            View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerService.LayerType.GameCanvas);
            BlendDrawer.Undraw();
            HandDrawer.Undraw();
        }

        private void AttachTutorialPromptIfShould()
        {
            if (IsSecondTutorial())
            {
                // The prompt uses the fixed cells (0,5) and then (7,5).
                Model.BehaviourController.AttachBehaviour(new TutorialPromptBehaviour(Services, new List<Point> {new Point(0, 5), new Point(7, 5)}));
            }
        }

        private void SendDataStoreEventIfShould()
        {
            if (IsSecondTutorial())
            {
                Services.DataStoreService.GameHelper.Tutorial("second_tutorial");
            }
        }

        private void OnPlayerMissclick(PlayerMissclickEvent e)
        {
            Services.DataStoreService.GameHelper.Tutorial("missclick");
        }

        private bool IsSecondTutorial()
        {
            // Compares the level data Id with a fixed value. Both the data-store event and the
            // follow-up prompt depend on this check.
            return Model.Data.Id == 158;
        }
    }
}
