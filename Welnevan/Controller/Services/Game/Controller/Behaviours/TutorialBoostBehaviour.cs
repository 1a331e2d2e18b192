/*
 * MovableBoostBehaviour runs a boost tutorial in fixed stages; each subclass only supplies the
 * boost, the tutorial type, the board cell to use it on and two analytics names. Init blocks the
 * board, dims it and opens the boost tutorial popup. Closing that popup points the hand at the
 * boost button and waits for a boost click. The click removes its listener, disables the boost
 * panel and starts listening for player input. After HandDelay the board blend is swapped for a
 * highlight on UsePosition, with input limited to that cell. The input adds one boost and logs
 * completion. Update re-enables the panel and board and detaches, and Destroy logs the completed
 * tutorial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.FacebookService;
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
    public abstract class MovableBoostBehaviour : IBehaviour {
        /// <summary>
        /// Delay between the boost click and the highlight of UsePosition.
        /// </summary>
        public const float HandDelay = 1f;

        private readonly ICarServices Services;

        private IBoardModel Model;
        private IBoardView View;
        
        protected MovableBoostBehaviour(ICarServices services) {
            this.Services = services;
        }
        
        protected abstract BoostType BoostType { get; }
        protected abstract TutorialType TutorialType { get; }
        /// <summary>
        /// Cell that OnTweenComplete highlights and leaves as the only enabled cell on the board.
        /// </summary>
        protected abstract Point UsePosition { get; }
        protected abstract String CompleteAnalyticText { get; }
        protected abstract String ChooseBoostAnalyticText { get; }

        public void Init(IBoardModel model, IBoardView view) {
            this.Model = model;
            this.View = view;

            this.Services.ViewService.CarView.SetSettingsMode(SettingsMode.TUTORIAL);
            this.Model.BlockedModule.BlockAll();
            this.View.CarView.ShowBlend(0.4f, 0f, 0f, 0f);
            // OnPopupClosed runs only when this popup is closed, so the rest of the tutorial waits
            // on it.
            this.Services.PopupService.ShowBoostTutorial(this.TutorialType, this.OnPopupClosed);
        }

        /// <summary>
        /// Re-enables the boost panel disabled in OnBoostClicked and the board cells limited in
        /// OnTweenComplete before detaching.
        /// </summary>
        public void Update() {
            this.View.GuiView.BoostPanel.Enable();
            this.Model.BlockedModule.EnableAll();
            this.Model.BehaviourController.DetachBehaviour(this);
        }

        public void Destroy() {
            this.Services.ViewService.CarView.SetSettingsMode(SettingsMode.DEFAULT);
            this.Model.EventService.RemoveListener<PlayerInputEvent>(this.OnPlayerInput);
            this.View.GuiView.BoostPanel.IndicateBoost(this.BoostType);
            // Logs the tutorial completion with the current play position and the tutorial type
            // name under tutorial_behaviour.
            this.Services.FacebookService.LogAppEvent("fb_mobile_tutorial_completion", this.Services.PlayService.Position,
                new Dictionary<string,object>() {{ "tutorial_behaviour", this.TutorialType.ToString() }});
        }

        private void OnPopupClosed() {
            // EnableSingleUse on the boost service is called before the panel is enabled for the
            // click.
            this.Services.BoostService.EnableSingleUse();
            this.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.TutorialCanvas);
            // Only this boost's button is raised to the tutorial canvas, together with the ribbon.
            // OnBoostClicked puts the button back and OnPlayerInput puts the ribbon back.
            this.View.GuiView.BoostPanel.ChangeLayer(this.BoostType, LayerType.TutorialCanvas);
            Vector3 direction = new Vector3(0f, 0f, -90f);
            this.Services.TutorialService.HandDrawer.Draw(this.View.GuiView.BoostPanel.GetPosition(this.BoostType), true, direction);
            this.View.GuiView.BoostPanel.Enable();
            this.Model.EventService.AddListener<BoostClickedEvent>(this.OnBoostClicked);
        }

        private void OnBoostClicked(BoostClickedEvent e) {
            // Removed first, so only the first boost click advances the tutorial.
            this.Model.EventService.RemoveListener<BoostClickedEvent>(this.OnBoostClicked);
            this.Services.TutorialService.HandDrawer.Undraw();
            this.Services.AnalyticsService.DesignEvent(GaEvent.BoostTutorial, this.ChooseBoostAnalyticText);
            // Records the step as the prefix plus the enum name, for example click:CLOWN_BOOST.
            this.Services.DataStoreService.GameHelper.Tutorial("click:" + this.TutorialType);
            this.View.GuiView.BoostPanel.ChangeLayer(this.BoostType, LayerType.GameCanvas);
            this.View.GuiView.BoostPanel.Disable();
            this.Model.EventService.AddListener<PlayerInputEvent>(this.OnPlayerInput);
            // The highlight is drawn HandDelay after the click rather than on the click itself.
            this.Services.TweenService.Delay(HandDelay, this.OnTweenComplete);
        }
        
        private void OnTweenComplete(ITween tween) {
            this.View.CarView.HideBlend();
            // The whole-board blend from Init is hidden before the single-cell blend is drawn.
            this.Services.TutorialService.BlendDrawer.Draw(this.UsePosition, this.View, BlendDrawerSize.Full);
            this.Services.TutorialService.HandDrawer.Draw(this.UsePosition, this.View);
            this.Model.BlockedModule.EnableAll();
            this.Model.BlockedModule.EnableOnly(this.UsePosition);
        }

        private void OnPlayerInput(PlayerInputEvent e) {
            // Reads the current boost count and writes it back plus one, for example 2 becomes 3.
            this.Services.GameStateService.SetBoost(this.BoostType, this.Services.GameStateService.GameState.boosts.GetBoostCount(this.BoostType) + 1);
            this.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.GameCanvas);
            this.Services.TutorialService.HandDrawer.Undraw();
            this.Services.TutorialService.BlendDrawer.Undraw();
            this.Services.AnalyticsService.DesignEvent(GaEvent.BoostTutorial, this.CompleteAnalyticText);
            this.Services.DataStoreService.GameHelper.Tutorial("complete:" + this.TutorialType);
        }
    }
    
    /// <summary>
    /// Clown tutorial: the CLEAN boost, used at Point(0, 4).
    /// </summary>
    public class TutorialClownBoostBehaviour : MovableBoostBehaviour {
        public TutorialClownBoostBehaviour(ICarServices services) : base(services) {
            
        }

        protected override BoostType BoostType {
            get { return BoostType.CLEAN; }
        }

        protected override TutorialType TutorialType {
            get { return TutorialType.CLOWN_BOOST; }
        }

        protected override Point UsePosition {
            get { return new Point(0, 4); }
        }

        protected override String CompleteAnalyticText {
            get { return "HelperCompleteClown"; }
        }

        protected override string ChooseBoostAnalyticText {
            get { return "HelperChooseClown"; }
        }
    }
    
    /// <summary>
    /// Joker tutorial: the REWIND boost, used at Point(7, 2).
    /// </summary>
    public class TutorialJokerBoostBehaviour : MovableBoostBehaviour {
        public TutorialJokerBoostBehaviour(ICarServices services) : base(services) {
            
        }

        protected override BoostType BoostType {
            get { return BoostType.REWIND; }
        }

        protected override TutorialType TutorialType {
            get { return TutorialType.JOKER_BOOST; }
        }

        protected override Point UsePosition {
            get { return new Point(7, 2); }
        }

        protected override String CompleteAnalyticText {
            get { return "HelperCompleteJoker"; }
        }
        
        protected override string ChooseBoostAnalyticText {
            get { return "HelperChooseJoker"; }
        }
    }
    
    /// <summary>
    /// Police tutorial: the POLICE boost, used at Point(7, 4) and logged under the Radiowoz names.
    /// </summary>
    public class TutorialPoliceBoostBehaviour : MovableBoostBehaviour {
        public TutorialPoliceBoostBehaviour(ICarServices services) : base(services) {
            
        }

        protected override BoostType BoostType {
            get { return BoostType.POLICE; }
        }

        protected override TutorialType TutorialType {
            get { return TutorialType.POLICE_BOOST; }
        }

        protected override Point UsePosition {
            get { return new Point(7, 4); }
        }

        protected override String CompleteAnalyticText {
            get { return "HelperCompleteRadiowoz"; }
        }
        
        protected override string ChooseBoostAnalyticText {
            get { return "HelperChooseRadiowoz"; }
        }
    }
}
