/*
 * Shows the star race leaderboard as a scrolling list of pooled slots, plus a copy of the local
 * player's row in its own container. Build subscribes to time and rank updates, loads the contest
 * rewards, draws the ranks the rank provider already holds and then asks it to refresh. Every rank
 * update rebuilds all slots from scratch. Slots come from the slot factory and go back to it, and
 * Destroy returns them and drops both subscriptions. Closing plays the exit animation, whose
 * callback restores popup state, blend and input and then calls onClose.
 */
using System;
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Model.Contest;
using Welnevan.Model.Game.Objects;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Utils;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View
{
    public class StarRaceRankingPopup : BaseGui, IBaseCarPopup
    {
        public const string GUI = "StarEventRanking";

        /// <summary>
        /// Every slot currently taken from SlotFactory, including the player's copy, so
        /// DestroySlots can return them all.
        /// </summary>
        public readonly List<IStarRaceRankingSlot> Slots = new List<IStarRaceRankingSlot>(64);

        private readonly ICarServices Services;

        /// <summary>
        /// Scrolling list that holds one slot per ranked entry.
        /// </summary>
        private readonly Transform Container;

        /// <summary>
        /// Holds the extra slot for the row whose player_id matches the local id.
        /// </summary>
        private readonly Transform PlayerContainer;

        private List<ContestRewards> rewards;

        private Action onClose;

        public GameObject GO
        {
            get
            {
                return go;
            }
        }

        public StarRaceRankingPopup(ICarServices services)
            : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);
            Container = getChild("MainWindow/ScrollingMask/ScrollingView/Container");
            PlayerContainer = getChild("MainWindow/PlayerContainer");
            AddListeners();
            // The titles don't depend on the contest, so they are set once here; Build fills in
            // only the content that changes.
            SetTexts();
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
        }

        public StarRaceRankingPopup Build(Action onClose)
        {
            this.onClose = onClose;

            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.STAR_RACE);
            Services.ViewService.CarView.ShowBlend(0.4f, 0.0f, 0.0f, 0.0f);
            Services.StarRaceService.Manager.OnTimeChanged += OnTimeChanged;
            Services.StarRaceService.RankProvider.OnUpdate += OnUpdate;

            var contest = Services.StarRaceService.GetStarRace();
            rewards = Services.SettingsService.GetContestRewards(contest);
            // Draws the cached ranks right away; a refresh may then raise OnUpdate and redraw the
            // list.
            OnUpdate(Services.StarRaceService.RankProvider.Ranks);
            Services.StarRaceService.RankProvider.RefreshIfShould();

            // The score event needs the contest name, so it is skipped when no star race is found.
            if (contest != null)
            {
                Services.AnalyticsService.DesignEvent(Services.GameStateService.GameState.starRaceProgress.score, AnalyticsService.GaEvent.StarEvent, contest.name, "EventRankingStars", Services.GameStateService.GameState.starRaceProgress.score);
            }

            enableButtons();
            return this;
        }

        public override void Destroy()
        {
            // Handlers are removed before the slots are returned, so a later rank update can't
            // rebuild slots after Destroy.
            Services.StarRaceService.Manager.OnTimeChanged -= OnTimeChanged;
            Services.StarRaceService.RankProvider.OnUpdate -= OnUpdate;

            DestroySlots();
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClick);
            var fx = go.GetComponent<FxComponent>();
            fx.SetCallback("StarEventWindowShowOut", OnShowOut, 0.99f);
        }

        private void SetTexts()
        {
            (getTextField("MainWindow/Ribbon/Title") as TMP_Text).text = Services.TranslationService.Translate("StarRace_Title");
            (getTextField("MainWindow/Decription") as TMP_Text).text = Services.TranslationService.Translate("StarRace_Description");
            (getTextField("MainWindow/Decription2") as TMP_Text).text = Services.TranslationService.Translate("StarRace_MyPosition");
        }

        private void OnCloseClick()
        {
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.PopupService.Hide(this);
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            Services.InputService.Activate();

            if (onClose != null)
            {
                onClose();
            }
        }

        private void OnTimeChanged(long value)
        {
            (getTextField("MainWindow/TimeImg/Time") as TMP_Text).text = TimeSpanExtension.HumanizeBig(TimeSpan.FromMilliseconds(value));
        }

        private void OnUpdate(List<ContestModel> list)
        {
            // Old slots are returned first so the new list isn't added on top of them.
            DestroySlots();
            CreateSlots(list);
        }

        private void DestroySlots()
        {
            for (int i = 0; i < Slots.Count; i++)
            {
                Services.SlotFactory.Set(Slots[i]);
            }
            Slots.Clear();
        }

        private void CreateSlots(List<ContestModel> list)
        {
            // The local player is found by comparing each row's player_id with the ga_id string
            // from player prefs.
            var ourPlayerId = Services.PlayerPrefsService.GetString("ga_id");
            // A null list leaves the board empty and adds no slots.
            for (int i = 0; list != null && i < list.Count; i++)
            {
                var model = list[i];
                // Rank is the index plus one, and the reward is the one at the same index, or null
                // past the end of the list. For example, index 4 gives rank 5, and it gets
                // rewards[4] only when there are at least five rewards.
                Slots.Add(Services.SlotFactory.Get(Container, model, i + 1, rewards.Count > i ? rewards[i] : null));
                if (model.player_id == ourPlayerId)
                {
                    // A match adds a second slot with the same rank and reward, so the local
                    // player appears in both containers.
                    Slots.Add(Services.SlotFactory.Get(PlayerContainer, model, i + 1, rewards.Count > i ? rewards[i] : null));
                }
            }
        }
    }
}
