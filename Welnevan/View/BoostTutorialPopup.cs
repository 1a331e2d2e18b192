/*
 * Shows a tutorial popup for one of three boosts and grants that boost. Build records the tutorial
 * type, which picks the description key passed to the base popup, unlocks the matching boost in
 * the game state and logs the tutorial to the data store. When the player presses play,
 * OnPlayClicked hands out the boost reward and sends analytics and a Facebook tutorial-completion
 * event. Only then does it let the base class handle the click. GetBoostType is the one mapping
 * from tutorial type to boost type, and both steps use it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Welnevan.Model;
using Welnevan.Model.Tutorial;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.FacebookService;

namespace Welnevan.View
{
    public class BoostTutorialPopup : MechanicTutorialPopup
    {
        /// <summary>
        /// Build sets this before anything reads it, and both GetDescriptionLockit and GetBoostType
        /// depend on it.
        /// </summary>
        private TutorialType Type;

        public GameObject GO
        {
            get { return go; }
        }

        public BoostTutorialPopup(ICarServices services) : base(services)
        {
        }

        public BoostTutorialPopup Build(TutorialType type, Action onClose)
        {
            // This must be assigned before the base Build call, because GetDescriptionLockit reads
            // Type to choose the text key.
            Type = type;
            Build(GetDescriptionLockit(), onClose);
            // Unlock is called only when the boost isn't already unlocked, so a repeated tutorial
            // skips it.
            if (!Services.GameStateService.GameState.boosts.IsUnlocked(GetBoostType(Type)))
            {
                Services.GameStateService.GameState.boosts.Unlock(GetBoostType(Type));
            }
            Services.DataStoreService.GameHelper.Tutorial(type.ToString());
            return this;
        }

        private string GetDescriptionLockit()
        {
            if (Type == TutorialType.POLICE_BOOST)
            {
                return "BoostTutorialPopup_LineDescription";
            }
            if (Type == TutorialType.JOKER_BOOST)
            {
                return "BoostTutorialPopup_JokerDescription";
            }
            // Any type other than police or joker, including clown, falls through to the clown
            // text.
            return "BoostTutorialPopup_ClownDescription";
        }

        protected override void OnPlayClicked()
        {
            // This analytics call needs the current target's type, so it is skipped when there is
            // no target; the steps after it still run.
            if (Services.GameService.Model.Target != null)
            {
                Services.AnalyticsService.Helper.ShowBoostTutorial(Services.GameService.Model.Target.Type, GetBoostType(Type));
            }

            var boostType = GetBoostType(Type);

            Services.RewardService.AddBoostRewardIfShould(boostType);

            Services.AnalyticsService.Helper.BoostPopupComplete(boostType);

            Services.FacebookService.LogAppEvent("fb_mobile_tutorial_completion", (float)Services.PlayService.Position, new Dictionary<string, object> { { "tutorial_popup", Type.ToString() } });
            Services.DataStoreService.GameHelper.Tutorial(string.Concat("play:", Type.ToString()));
            Services.AnalyticsService.Helper.BoostUsedEvent("tutorial_granted", boostType);

            // This runs last, so the reward and the events are sent before the base class reacts
            // to the click.
            base.OnPlayClicked();
        }

        private BoostType GetBoostType(TutorialType type)
        {
            // Types outside the three boost tutorials map to BoostType.NONE; for example,
            // JOKER_BOOST maps to REWIND and CLOWN_BOOST maps to CLEAN.
            var boostType = BoostType.NONE;
            if (type == TutorialType.POLICE_BOOST)
            {
                boostType = BoostType.POLICE;
            }
            else if (type == TutorialType.JOKER_BOOST)
            {
                boostType = BoostType.REWIND;
            }
            else if (type == TutorialType.CLOWN_BOOST)
            {
                boostType = BoostType.CLEAN;
            }
            return boostType;
        }
    }
}
