/*
 * Presents the star race intro window with its countdown; it either starts star race play or
 * simply closes. Build resets the window to its close state, blocks input, subscribes to the race
 * manager's time updates and logs an open event. Destroy removes that subscription. The OK button
 * marks the state as GetStars and then runs the same close path as the close button, so both end
 * in the exit animation. The animation's callback, OnShowOut, then acts on the stored state.
 */
using System;
using TMPro;
using UnityEngine;
using Welnevan.Model;
using Welnevan.Model.Contest;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Utils;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View
{
    public class StarRaceIntroPopup : BaseGui, IBaseCarPopup
    {
        public const string GUI = "StarEventWindow";

        /// <summary>
        /// Outcome of the window, read in OnShowOut; its name is also sent to analytics.
        /// </summary>
        private enum StarRaceIntroPopupState
        {
            Close,
            GetStars,
        }

        private readonly ICarServices Services;

        private StarRaceIntroPopupState state;

        public GameObject GO
        {
            get
            {
                return go;
            }
        }

        public StarRaceIntroPopup(ICarServices services)
            : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);
            AddListeners();
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
        }

        public StarRaceIntroPopup Build()
        {
            // Each showing starts as Close, so only pressing OK during this showing leads to play.
            state = StarRaceIntroPopupState.Close;
            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.STAR_RACE);
            Services.ViewService.CarView.ShowBlend(0.4f, 0.0f, 0.0f, 0.0f);
            // Paired with the removal in Destroy; until then each time tick rewrites this window's
            // time label.
            Services.StarRaceService.Manager.OnTimeChanged += OnTimeChanged;

            SetTexts();
            enableButtons();
            Services.AnalyticsService.Helper.TempEvent("open", "map", "temporary_event", "star_race", Services.HappeningService.Manager.Time, false);
            return this;
        }

        public override void Destroy()
        {
            Services.StarRaceService.Manager.OnTimeChanged -= OnTimeChanged;
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk", OnClick);
            addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClick);
            // The prefab must already carry an FxComponent, because it is fetched here without
            // being added.
            var fx = go.GetComponent<FxComponent>();
            fx.SetCallback("StarEventWindowShowOut", OnShowOut, 0.99f);
        }

        private void SetTexts()
        {
            (getTextField("MainWindow/SlotsBG/Description") as TMP_Text).text = Services.StarRaceService.GetStars();
            (getTextField("MainWindow/Ribbon/Title") as TMP_Text).text = Services.TranslationService.Translate("StarRace_Title");
            (getTextField("MainWindow/Decription") as TMP_Text).text = Services.TranslationService.Translate("StarRaceIntro_Description");
            (getTextField("MainWindow/ButtonsOkAnim/ButtonOk/Text") as TMP_Text).text = Services.TranslationService.Translate("StarRace_Btn");
        }

        private void OnClick()
        {
            Services.AnalyticsService.Helper.TempEvent("play_event", "map", "temporary_event", "star_race", Services.HappeningService.Manager.Time, false);
            state = StarRaceIntroPopupState.GetStars;
            // Reuses the close path, so pressing OK logs the close event after play_event.
            OnCloseClick();
        }

        private void OnCloseClick()
        {
            Services.AnalyticsService.Helper.TempEvent("close", "map", "temporary_event", "star_race", Services.HappeningService.Manager.Time, false);
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.PopupService.Hide(this);

            // When play was chosen, only PlayNext is called here. Popup state, blend and input are
            // restored only in the Close branch.
            if (state == StarRaceIntroPopupState.GetStars)
            {
                Services.StarRaceService.Player.PlayNext();
            }
            else
            {
                Services.EventService.PopupChanged(PopupType.NONE);
                Services.ViewService.CarView.HideBlend();
                Services.InputService.Activate();
            }

            // The window action is logged only while the race is active, with the state name Close
            // or GetStars.
            if (Services.StarRaceService.IsActive)
            {
                Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.StarEvent, Services.StarRaceService.Manager.Contest.name, "WindowAction", state.ToString());
            }
        }

        private void OnTimeChanged(long value)
        {
            (getTextField("MainWindow/TimeImg/Time") as TMP_Text).text = TimeSpanExtension.HumanizeBig(TimeSpan.FromMilliseconds(value));
        }
    }
}
