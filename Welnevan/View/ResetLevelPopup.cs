/*
 * Confirms restarting the current level. The close and reset buttons each store a closeState and
 * play the show-out animation. When the animation ends, OnShowOut clears the popup type and blend,
 * hides the popup and, only for Reset, asks the play service to retry. If the retry cannot start,
 * OnFail reopens this popup.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
    public class ResetLevelPopup : BaseGui, IBaseCarPopup
    {
        public const string GUI = "ResetLevel";

        private readonly ICarServices Services;

        /// <summary>
        /// Default also serves as the close choice, so Reset is the only state that triggers an
        /// action.
        /// </summary>
        private enum ResetLevelPopupCloseState
        {
            Default = 0,
            Reset
        }

        private ResetLevelPopupCloseState closeState;

        public GameObject GO { get { return go; } }

        /// <summary>
        /// Texts and listeners are set once, because the prefab instance is reused across Builds.
        /// </summary>
        public ResetLevelPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;

            go = Services.PrefabFactoryService.Create(GUI);

            AddListeners();
            SetTexts();
        }

        public ResetLevelPopup Build()
        {
            closeState = ResetLevelPopupCloseState.Default;
            Services.EventService.PopupChanged(PopupType.RESET_LEVEL);
            Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

            enableButtons();

            return this;
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public override void Destroy()
        {
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);
            addOnClickEvent("MainWindow/ButtonRetryAnim/ButtonRetry", OnResetClicked);

            // Reuses an existing FxComponent or adds one, then binds OnShowOut to the show-out
            // clip.
            var fx = go.GetComponent<FxComponent>();
            if (fx == null)
            {
                fx = go.AddComponent<FxComponent>();
            }

            fx.SetCallback("ResetLevelShowOut", OnShowOut, 0.95f);
        }

        private void SetTexts()
        {
            getTextField("MainWindow/Ribbon/Level").text =
                Services.TranslationService.Translate("ResetLevelPopup_Title");

            getTextField("MainWindow/Goal/QuitDescription").text =
                Services.TranslationService.Translate("ResetLevelPopup_Description");

            getTextField("MainWindow/ButtonRetryAnim/ButtonRetry/Text").text =
                Services.TranslationService.Translate("ResetLevelPopup_ButtonReset");
        }

        private void OnResetClicked()
        {
            closeState = ResetLevelPopupCloseState.Reset;
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnCloseClicked()
        {
            // Set explicitly to Default, so OnShowOut only hides the popup.
            closeState = ResetLevelPopupCloseState.Default;
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            Services.PopupService.Hide(this);
            if (closeState == ResetLevelPopupCloseState.Reset)
                Services.PlayService.RetryIfCan(OnFail);
        }

        /// <summary>
        /// Called when the retry cannot start. It shows the reset popup again so the player can
        /// choose once more.
        /// </summary>
        private void OnFail()
        {
            Services.PopupService.ShowResetLevel();
        }
    }
}
