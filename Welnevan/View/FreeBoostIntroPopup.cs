/*
 * Introduces a free boost and lets the player either start it or close the popup, while showing
 * the boost's remaining time. Build stores the boost type, resets the state, blocks input, dims
 * the car view, fills texts and icon, and subscribes to the active manager's time updates; Destroy
 * removes that subscription. Both buttons run the show-out animation. OnShowOut hides the popup
 * and then either calls PlayNext on the free boost player or restores popup type, dim and input.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using System;
using UnityEngine;

namespace Welnevan.View
{
    public class FreeBoostIntroPopup : BaseGui, IBaseCarPopup
    {
        public const string GUI = "BonusBoost";

        private readonly ICarServices Services;

        private enum FreeBoostIntroPopupState
        {
            Close,
            Play
        }

        /// <summary>
        /// Each Build resets this to Close; only the play button switches it to Play.
        /// </summary>
        private FreeBoostIntroPopupState state;
        private BoostType boostType;

        public GameObject GO => go;

        public FreeBoostIntroPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            this.go = services.PrefabFactoryService.Create(GUI);
            AddListeners();
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public FreeBoostIntroPopup Build(BoostType boostType)
        {
            this.boostType = boostType;
            state = FreeBoostIntroPopupState.Close;
            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.FREE_BOOST);
            Services.ViewService.CarView.ShowBlend(0.4f);
            // The handler added here is removed in Destroy, and until then every time change
            // reaches OnTimeChanged.
            Services.FreeBoostService.ActiveManager.OnTimeChanged += OnTimeChanged;
            SetTexts();
            getPlaceholder("MainWindow/Icon").sprite = Services.SpriteFactoryService.GetBoostIcon(boostType);

            Services.AnalyticsService.DesignEvent("FreeBoostPopup_", boostType);
            enableButtons();
            return this;
        }

        public override void Destroy()
        {
            Services.FreeBoostService.ActiveManager.OnTimeChanged -= OnTimeChanged;
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonPlay", OnClick);
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClick);

            go.GetComponent<FxComponent>().SetCallback("BonusBoostShowOut", OnShowOut, 0.99f);
        }

        private void SetTexts()
        {
            getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("FreeBoost_Title");
            getTextField("MainWindow/Description").text = Services.TranslationService.Translate("FreeBoost_Description");
            getTextField("MainWindow/ButtonPlay/Content/Text").text = Services.TranslationService.Translate("FreeBoost_Btn");
        }

        private void OnClick()
        {
            state = FreeBoostIntroPopupState.Play;
            OnCloseClick();
        }

        private void OnCloseClick()
        {
            disableButtons();

            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.PopupService.Hide(this);
            // The Play path skips the restoring steps of the else branch and hands control to
            // PlayNext.
            if (state == FreeBoostIntroPopupState.Play)
            {
                Services.FreeBoostService.Player.PlayNext();
            }
            else
            {
                Services.EventService.PopupChanged(PopupType.NONE);
                Services.ViewService.CarView.HideBlend();
                Services.InputService.Activate();
            }
        }

        private void OnTimeChanged(BoostType type, long value)
        {
            // Each update carries its own boost type, so only updates matching the type passed to
            // Build change the label.
            if (boostType == type)
            {
                // The value is read as milliseconds: 90000 becomes a 1.5 minute TimeSpan before
                // HumanizeBig formats it.
                getTextField("MainWindow/TimeImg/Time").text = TimeSpanExtension.HumanizeBig(TimeSpan.FromMilliseconds(value));
            }
        }
    }
}
