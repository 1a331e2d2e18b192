using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TutorialType = Welnevan.Model.Tutorial.TutorialType;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    /// <summary>
    /// Attaches optional boost behaviours to the board before play and completes in one call.
    /// </summary>
    public class GatekeeperProcess : IProcess
    {
        private bool completed;

        private readonly ICarServices Services;
        private readonly IBoardModel Model;

        public GatekeeperProcess(ICarServices services, IBoardModel model)
        {
            Services = services;
            Model = model;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            Gatekeeper gatekeeper = Services.SettingsService.GetGatekeeper();

            AttachSuggestBoostBehaviourIfShould(gatekeeper);
            AttachFreeBoostBehaviourIfShould();

            completed = true;
        }

        private void AttachSuggestBoostBehaviourIfShould(Gatekeeper gatekeeper)
        {
            if (ShouldAddSuggestBoostBehaviour(gatekeeper))
            {
                Model.BehaviourController.AttachBehaviour(new SuggestBoostBehaviour(Services));
            }
        }

        private void AttachFreeBoostBehaviourIfShould()
        {
            // With no tutorial the type is NONE, so every active free boost is attached.
            TutorialType tutorialType = Model.Data.Tutorial != null ?
                Model.Data.Tutorial.Type : TutorialType.NONE;

            // A free boost is left out when the level's tutorial teaches that same boost.
            if (tutorialType != TutorialType.CLEAN_BOOST &&
                Services.FreeBoostService.ActiveManager.IsActive(BoostType.CLEAN))
            {
                Model.BehaviourController.AttachBehaviour(new FreeBoostBehaviour(Services, BoostType.CLEAN));
            }
            if (tutorialType != TutorialType.POLICE_BOOST &&
                Services.FreeBoostService.ActiveManager.IsActive(BoostType.POLICE))
            {
                Model.BehaviourController.AttachBehaviour(new FreeBoostBehaviour(Services, BoostType.POLICE));
            }
            if (tutorialType != TutorialType.REWIND_BOOST &&
                Services.FreeBoostService.ActiveManager.IsActive(BoostType.REWIND))
            {
                Model.BehaviourController.AttachBehaviour(new FreeBoostBehaviour(Services, BoostType.REWIND));
            }
        }

        /// <summary>
        /// All three must hold: the gatekeeper allows suggestions, the current level equals the
        /// play position, and FailCount has reached suggestBoostMinFailCount. E.g. with a minimum
        /// of 3, a FailCount of 3 or more qualifies.
        /// </summary>
        private bool ShouldAddSuggestBoostBehaviour(Gatekeeper gatekeeper)
        {
            return gatekeeper.suggestBoost 
                    && Services.GameStateService.Level == Services.PlayService.Position
                        && !(Services.FunnelService.LevelFunnel.FailCount < Services.SettingsService.GetParameters().suggestBoostMinFailCount);
        }
    }
}
