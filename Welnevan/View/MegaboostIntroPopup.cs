/*
 * Runs the intro screen for a boost. Build blocks input, marks this popup as current, shows the
 * car view blend, starts a countdown fed by the active boost manager and sets the translated
 * texts. The close and play buttons both lead to the same show-out animation. Only when its
 * FxComponent callback fires does OnShowOut hide the popup and then either start the next play or
 * give back input and the blend. The state field carries the choice from the click to that
 * callback, and Destroy must run to drop the time subscription.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using System;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
    public class MegaboostIntroPopup : BaseGui, IBaseCarPopup
    {
        public static string GUI = "MegaBoostScreen";

        private readonly ICarServices Services;

        private TextMeshProUGUI timeText;
        /// <summary>
        /// Set to Close on each Build and to Play only by the play button; it is read once, in
        /// OnShowOut.
        /// </summary>
        private MegaboostIntroPopupState state;
        private BoostType boostType;

        private enum MegaboostIntroPopupState
        {
            Close,
            Play,
        }

        public GameObject GO { get { return go; } }

        public MegaboostIntroPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);

            timeText = getChild("MainWindow/TimeImg/Time").GetComponent<TextMeshProUGUI>();

            AddListeners();
        }

        public void Back()
        {
            OnCloseClick();
        }

        public MegaboostIntroPopup Build(BoostType type)
        {
            boostType = type;

            // Reset here so a Play choice from an earlier Build does not carry over.
            state = MegaboostIntroPopupState.Close;

            Services.InputService.Deactivate();

            Services.EventService.PopupChanged(PopupType.MEGABOOST);
            Services.ViewService.CarView.ShowBlend();
            Services.MegaBoostService.ActiveManager.OnTimeChanged += OnTimeChanged;

            Services.MegaBoostService.OnIntro();
            SetupView();
            enableButtons();

            Services.AnalyticsService.DesignEvent("MegaBoostIntroWindow_", boostType);

            return this;
        }

        public override void Destroy()
        {
            Services.MegaBoostService.ActiveManager.OnTimeChanged -= OnTimeChanged;
        }

        private void SetupView()
        {
            getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("MegaboostPopup_title");
            getTextField("MainWindow/Description").text = Services.TranslationService.Translate("MegaboostPopup_description");
            getTextField("MainWindow/ButtonPlay/Content/Text").text = Services.TranslationService.Translate("MegaboostPopup_button");
        }

        private void OnTimeChanged(BoostType type, long value)
        {
            // Events for other boost types are ignored. The value is in milliseconds, so 90000
            // becomes a 1.5 minute span before HumanizeBig formats it.
            if (boostType == type)
            {
                timeText.text = TimeSpan.FromMilliseconds(value).HumanizeBig();
            }
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClick);
            addOnClickEvent("MainWindow/ButtonPlay", OnClick);
            go.GetComponent<FxComponent>().SetCallback("MegaBoostScreenShowOut", OnShowOut, 0.95f);
        }

        private void OnCloseClick()
        {
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnClick()
        {
            state = MegaboostIntroPopupState.Play;
            OnCloseClick();
        }

        /// <summary>
        /// In the Play branch input stays off and the blend stays on; only the Close branch
        /// restores them here.
        /// </summary>
        private void OnShowOut(GameObject obj)
        {
            Services.PopupService.Hide(this);

            if (state == MegaboostIntroPopupState.Play)
            {
                Services.MegaBoostService.Player.PlayNext();
            }
            else
            {
                Services.EventService.PopupChanged(PopupType.NONE);
                Services.ViewService.CarView.HideBlend();
                Services.InputService.Activate();
            }
        }
    }
}
