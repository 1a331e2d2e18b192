/*
 * Offers one boost type for free until the player uses it. Init flags the boost as free on the
 * boost panel and subscribes to boost-choice and player-input events. A BOOST input counts only
 * while the last chosen type equals this behaviour's type. When it does, the free flag is cleared,
 * the stored count of that boost rises by one, an analytics event is sent and the behaviour
 * detaches.
 */
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class FreeBoostBehaviour : IBehaviour
    {
        private readonly ICarServices Services;

        public readonly BoostType BoostType;

        private IBoardModel model;

        private IBoardView view;

        private BoostType choiceType;

        public FreeBoostBehaviour(ICarServices services, BoostType type)
        {
            Services = services;
            BoostType = type;
        }

        public void Update()
        {
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            this.model = model;
            this.view = view;
            view.GuiView.BoostPanel.SetFreeState(BoostType, true);
            model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
            model.EventService.AddListener<BoostChoiceEvent>(OnBoostChoice);
        }

        public void Destroy()
        {
            model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
            model.EventService.RemoveListener<BoostChoiceEvent>(OnBoostChoice);
        }

        private void OnBoostChoice(BoostChoiceEvent e)
        {
            // Only the latest choice is kept, so a later BOOST input applies here only if this
            // type was the most recent pick. Example: choosing this type and then another means
            // the next BOOST input is ignored.
            choiceType = e.type;
        }

        private void OnPlayerInput(PlayerInputEvent e)
        {
            if (e.type == PlayerInputType.BOOST && choiceType == BoostType)
            {
                view.GuiView.BoostPanel.SetFreeState(BoostType, false);
                Services.GameStateService.SetBoost(BoostType, Services.GameStateService.GameState.boosts.GetBoostCount(BoostType) + 1);
                Services.AnalyticsService.DesignEvent("FreeBoostUse", BoostType);
                model.BehaviourController.DetachBehaviour(this);
            }
        }
    }
}
