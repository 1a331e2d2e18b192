/*
 * Runs the clean-boost tutorial as a behaviour of the special controller. Init puts the car view
 * in tutorial mode, blocks the board, dims it and opens the tutorial popup. When the popup reports
 * completion, the clean boost is placed and activated and each player input is counted. The next
 * Update re-enables the board and detaches the behaviour, and detaching calls Destroy, which
 * restores the default settings and stops listening.
 */
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;
using Welnevan.Model.Abstract;
using Welnevan.Model.Tutorial;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class TutorialCleanBoostBehaviour : IBehaviour
    {
        private readonly ICarServices Services;

        private IBoardModel Model;
        private IBoardView View;

        public TutorialCleanBoostBehaviour(ICarServices services)
        {
            Services = services;
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.TUTORIAL);
            Model.BlockedModule.BlockAll();
            View.CarView.ShowBlend();
            Services.PopupService.ShowBoostTutorial(TutorialType.CLEAN_BOOST, OnBoostComplete);
        }

        private void OnBoostComplete()
        {
            Model.BoostController.SetDefaultBoostPosition(BoostType.CLEAN, 3, 5);
            View.CarView.HideBlend();
            Model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
            Services.EventService.BoostClicked(BoostType.CLEAN);
            // The no button stays disabled from here until Update turns it back on.
            View.GuiView.BoostPanel.BoostUsePanel.SetNoButtonState(false);			
        }

        public void Update()
        {
            View.GuiView.BoostPanel.BoostUsePanel.SetNoButtonState(true);
            Model.BlockedModule.EnableAll();
            View.GuiView.BoostPanel.Enable();
            // Detaching calls Destroy, so this must be the last step.
            Model.SpecialController.DetachBehaviour(this);
        }

        public void Destroy()
        {
            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.DEFAULT);
            Model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
            View.GuiView.BoostPanel.IndicateBoost(BoostType.CLEAN);
        }

		private void OnPlayerInput(PlayerInputEvent e)
		{
            // While subscribed, each player input adds one to the saved clean boost count.
            Services.GameStateService.SetBoost(BoostType.CLEAN, Services.GameStateService.GetBoostCount(BoostType.CLEAN) + 1);
		}
    }
}
