/*
 * Attaches at most one tutorial behaviour to the model's behaviour controller, chosen from the
 * board's tutorial type. When no behaviour applies, it enables the boost panel and undraws the
 * tutorial blend itself. TutorialProcess calls it after the popup step.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model.Tutorial;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Tutorial
{
    public class TutorialBehaviourAttacher : ITutorialBehaviourAttacher
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private readonly ICarServices Services;

        public TutorialBehaviourAttacher(IBoardView view, IBoardModel model, ICarServices services)
        {
            Services = services;
            Model = model;
            View = view;
        }

        public void AttachIfShould()
        {
            // Missing tutorial data counts as NONE, which has no case and reaches the default
            // branch.
            TutorialType type = (Model.Data.Tutorial == null) ? TutorialType.NONE : Model.Data.Tutorial.Type;

            switch (type)
            {
                
                // The default tutorial attaches a behaviour only if helper steps exist.
                case TutorialType.DEFAULT:
                    TryToAttachDefaultBehaviour();
                    break;
                
                case TutorialType.CLOWN_BOOST:
                    Model.BehaviourController.AttachBehaviour(new TutorialClownBoostBehaviour(Services));
                    break;
                    
                case TutorialType.POLICE_BOOST:
                    Model.BehaviourController.AttachBehaviour(new TutorialPoliceBoostBehaviour(Services));
                    break;
                    
                case TutorialType.JOKER_BOOST:
                    Model.BehaviourController.AttachBehaviour(new TutorialJokerBoostBehaviour(Services));
                    break;
                    
                case TutorialType.NEXT_CAR:
                    Model.BehaviourController.AttachBehaviour(new TutorialNextCarBehaviour(Services));
                    break;
                case TutorialType.EMPTY_TARGET:
                    Model.BehaviourController.AttachBehaviour(new TutorialEmptyBehaviour(Services));
                    break;
                case TutorialType.AMBULANCE:
                    Model.BehaviourController.AttachBehaviour(new TutorialAmbulanceBehaviour(Services));
                    break;
                case TutorialType.GARAGE:
                    Model.BehaviourController.AttachBehaviour(new TutorialGarageBehaviour(Services));
                    break;
                case TutorialType.FTUE_FIRST:
                    Model.BehaviourController.AttachBehaviour(new FtueFirstBehaviour(Services));
                    break;
                // These three types share one behaviour, which is told which step it is through
                // the type.
                case TutorialType.FTUE_SECOND:
                case TutorialType.FTUE_THIRD:
                case TutorialType.FTUE_FOURTH:
                    Model.BehaviourController.AttachBehaviour(new FtuePromptBehaviour(Services, type));
                    break;
                case TutorialType.FTUE_FIFTH:
                    Model.BehaviourController.AttachBehaviour(new FtueLastBehaviour(Services));
                    break;
                // Any type without its own case, including NONE, attaches nothing.
                default:
                    HideBlendAndEnableBoosts();
                    break;
            }
        }

        /// <summary>
        /// A null list and an empty list both lead to the no-behaviour path.
        /// </summary>
        private void TryToAttachDefaultBehaviour()
        {
            List<Point> helperSteps = Model.Data.Tutorial != null ? Model.Data.Tutorial.HelperSteps : null;
            if (helperSteps != null && helperSteps.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new TutorialBehaviour(Services, helperSteps));
            }
            else
            {
                HideBlendAndEnableBoosts();
            }
        }

        /// <summary>
        /// Used only on paths where no behaviour is attached.
        /// </summary>
        private void HideBlendAndEnableBoosts()
        {
            View.GuiView.BoostPanel.Enable();
            Services.TutorialService.BlendDrawer.Undraw();
        }
    }
}
