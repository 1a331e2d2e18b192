/*
 * Shows the final star race standings: the top three ranks, plus the local player's row in a
 * separate container. Build reads the rank provider's current ranks once, with no update
 * subscription, and pairs each shown rank with the reward at the same index. Both the close and OK
 * buttons start the exit animation. Its callback restores popup state, blend and input before
 * calling onClose. Destroy returns the slots to the slot factory.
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

namespace Welnevan.View
{
    public class StarRaceResultPopup : BaseGui, IBaseCarPopup
    {
        public const string GUI = "StarEventRewardsPopup";

        /// <summary>
        /// Number of top ranks placed in Container; rows beyond it are shown only when they belong
        /// to the local player.
        /// </summary>
        public const int SlotsLimit = 3;

        /// <summary>
        /// Holds each slot taken from SlotFactory in Build; the starting capacity covers the three
        /// top slots plus the player's copy.
        /// </summary>
        public readonly List<IStarRaceRankingSlot> Slots = new List<IStarRaceRankingSlot>(4);

        private readonly ICarServices Services;

        private readonly Transform Container;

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

        public StarRaceResultPopup(ICarServices services)
            : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);
            Container = getChild("MainWindow/Container/RankingSlot");
            PlayerContainer = getChild("MainWindow/PlayerContainer");
            AddListeners();
            SetTexts();
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
        }

        public StarRaceResultPopup Build(Action onClose)
        {
            this.onClose = onClose;

            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.STAR_RACE);
            Services.ViewService.CarView.ShowBlend(0.4f, 0.0f, 0.0f, 0.0f);
            // CreateSlots looks up rewards by rank index, so they must be loaded first.
            rewards = Services.SettingsService.GetContestRewards(Services.StarRaceService.GetStarRace());

            // Slots are built only from the ranks cached now; later rank changes don't redraw this
            // window.
            CreateSlots(Services.StarRaceService.RankProvider.Ranks);

            enableButtons();
            return this;
        }

        public override void Destroy()
        {
            // Only the slots need cleanup, since Build subscribes to nothing.
            DestroySlots();
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClick);
            // Both buttons share OnCloseClick, so OK only closes the window.
            addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk", OnCloseClick);
            var fx = go.GetComponent<FxComponent>();
            fx.SetCallback("StarEventWindowShowOut", OnShowOut, 0.99f);
        }

        private void SetTexts()
        {
            (getTextField("MainWindow/Ribbon/Title") as TMP_Text).text = Services.TranslationService.Translate("StarRaceComplete_Title");
            (getTextField("MainWindow/Decription2") as TMP_Text).text = Services.TranslationService.Translate("StarRace_MyPosition");
            (getTextField("MainWindow/ButtonsOkAnim/ButtonOk/Text") as TMP_Text).text = Services.TranslationService.Translate("StarRaceResult_Btn");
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
            // The local player is matched by the ga_id string from player prefs.
            var ourPlayerId = Services.PlayerPrefsService.GetString("ga_id");
            for (int i = 0; list != null && i < list.Count; i++)
            {
                var model = list[i];
                // Example: with the player at index 6, indexes 0 to 2 fill Container, and the
                // player's row shows rank 7 with rewards[6] if there is one. A player in the top
                // three gets two slots.
                if (i < SlotsLimit)
                {
                    Slots.Add(Services.SlotFactory.Get(Container, model, i + 1, rewards.Count > i ? rewards[i] : null));
                }

                if (model.player_id == ourPlayerId)
                {
                    Slots.Add(Services.SlotFactory.Get(PlayerContainer, model, i + 1, rewards.Count > i ? rewards[i] : null));
                }
            }
        }
    }
}
