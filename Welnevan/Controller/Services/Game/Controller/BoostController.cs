using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller
{
    /// <summary>
    /// Behaviour logic that deals with the selection of boosts. Boosts are activated by executing a boost, so technically
    ///  boost activation happens in <c>BoostExecutor</c>. This class listens for the player's input on a specific boost.
    /// </summary>
    public class BoostController : IBoostController, Destroyable
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;

        /// <summary>
        /// The current boost that is selected (the next boost to be executed).
        /// </summary>
        public BoostType ActiveBoost = BoostType.NONE;

        /// <summary>
        /// simple check. 
        /// </summary>
        public bool IsActive { get { return ActiveBoost != BoostType.NONE; } }

        public BoostController(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            AddListeners();
        }

        public void Destroy()
        {
            Model.EventService.RemoveListener<BoostClickedEvent>(OnBoostClicked);
            Model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
        }

        private void AddListeners()
        {
            Model.EventService.AddListener<BoostClickedEvent>(OnBoostClicked);
            Model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
        }

        private void OnBoostClicked(BoostClickedEvent e)
        {
            // Clicking the selected boost again deselects it.
            if (ActiveBoost == e.type)
            {
                ActivatePrevious();
            }
            else 
            {
                // first activation, remove controller car 
                if (ActiveBoost == BoostType.NONE)
                {
                    ActivateByType(e.type);
                }
                else
                {
                    // replace bonus car with active one on ribbon and board
                    Model.ColorController.Dequeue();
                    // The previous bonus car is dequeued first, so switching boosts replaces the
                    // car instead of stacking a second one.
                    ActivateByType(e.type);
                }
            }
            // Listeners get the selection after every click, including NONE after a deselect.
            Model.EventService.BoostChoice(ActiveBoost);
        }

        private void OnPlayerInput(PlayerInputEvent e)
        {
            if (e.type == PlayerInputType.BOOST)
            {
                // Usage is recorded before ActiveBoost is cleared below, so it still names the
                // boost just used.
                Model.HistoryModel.BoostUsed = true;
                Model.GameStateService.BoostUsed(ActiveBoost, true);
                View.AnalyticsService.Helper.BoostUsedEvent("use", ActiveBoost);
                View.FlyerService.Helper.BoostUse(ActiveBoost);
            }

            // Any player input clears the selection, not only boost use.
            ActiveBoost = BoostType.NONE;
            Model.EventService.BoostChoice(ActiveBoost);
        }

        private void ActivatePrevious()
        {
            // replace bonus car with controller car on ribbon and board
            Model.ColorController.Dequeue();
            View.GuiView.RibbonPanel.Animator.HideCar();
            var car = Model.ColorController.Get();
            View.ShowCar(car);
            SetActiveBoost(BoostType.NONE);
        }

        private void ActivateByType(BoostType type)
        {
            Model.ColorController.AddBonusCar(type);
            View.GuiView.RibbonPanel.Animator.HideCar();
            View.ShowCar(Model.ColorController.GetCarByBoost(type));
            SetActiveBoost(type);
        }

        private void SetActiveBoost(BoostType boostType)
        {
            if (boostType == BoostType.NONE)
            {
                // On cancel, ActiveBoost still holds the outgoing boost, so the event names what
                // was cancelled.
                View.AnalyticsService.Helper.BoostEvent(ActiveBoost, BoostEventType.Cancel);                    
            }
            else
            {
                View.AnalyticsService.Helper.BoostEvent(boostType, BoostEventType.Choose);
            }

            // reusing sound from ribbon here
            if (boostType == BoostType.NONE)
            {
                // A cancel plays the outgoing boost's sound with flag true, a choice plays the new
                // one with false. Both play at 0.25 volume.
                View.AudioService.Play(Model.BoostService.GetBoostSound(ActiveBoost, true), 0.25f);
            }
            else
            {
                View.AudioService.Play(Model.BoostService.GetBoostSound(boostType, false), 0.25f);            
            }
            // This assignment must stay last, because both branches above read the previous
            // ActiveBoost.
            ActiveBoost = boostType;

        }
    }
}
