/*
 * Shows the rewind-boost tutorial popup on the first Update after the behaviour is attached, with
 * the board blocked and dimmed. Init only stores the model and view, so nothing appears until the
 * controller refreshes. When the popup closes, the board is unblocked and the behaviour detaches
 * itself. Destroy then re-enables the boost panel, restores the default car-view settings and
 * highlights the rewind boost.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.Model.Core;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;
using Welnevan.Model.Tutorial;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class TutorialRewindBoostBehaviour : IBehaviour
    {
        private readonly ICarServices Services;

        private IBoardModel Model;
        private IBoardView View;

        public TutorialRewindBoostBehaviour(ICarServices services)
        {
            Services = services;
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        public void Update()
        {
            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.TUTORIAL);
            Model.BlockedModule.BlockAll();
            View.CarView.ShowBlend();
            Services.PopupService.ShowBoostTutorial(TutorialType.REWIND_BOOST, OnPopupClosed);
        }

        public void Destroy()
        {
            View.GuiView.BoostPanel.Enable();
            Services.ViewService.CarView.SetSettingsMode(CarView.SettingsMode.DEFAULT);
            View.GuiView.BoostPanel.IndicateBoost(BoostType.REWIND);
        }

        private void OnPopupClosed()
        {
            View.CarView.HideBlend();
            Model.BlockedModule.EnableAll();
            // Detaching removes this behaviour from the controller and calls Destroy.
            Model.SpecialController.DetachBehaviour(this);
        }
    }
}
