/*
 * Shows a connection-failure or maintenance message whose only button retries. Build stores the
 * state and the callback, sets the texts, blocks input and darkens the HUD. Retry disables the
 * buttons and plays the show-out animation. When that ends, OnShowOut restores input, hides the
 * popup and then runs the stored callback once.
 */
using System;
using UnityEngine;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;

namespace Welnevan.View
{
    /// <summary>
    /// Tells the player that the game could not reach its server (or that the server is down for
    /// maintenance) and offers to try again: the retry button closes the popup and calls back the
    /// action it was built with (e.g. the content update starts over).
    /// </summary>
    public class ConnectPopup : BaseGui, IBaseCarPopup
    {
        public static string GUI = "ConnectScreen";
        public const string RetryButton = "MainWindow/ButtonOkAnim/ButtonOk";

        private readonly ICarServices Services;
        /// <summary>
        /// Cleared before it is invoked, so each Build's action runs at most once.
        /// </summary>
        private Action OnClose;

        public GameObject GO => go;
        public ConnectPopupState State { get; private set; }

        public ConnectPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);

            addOnClickEvent(RetryButton, Retry);
            go.AddComponent<FxComponent>().SetCallback("ConnectScreenShowOut", OnShowOut, 0.95f);
        }

        public void Back()
        {
            // With no close button, Back means retry, and it is ignored while the buttons are
            // disabled.
            InvokeClick(RetryButton);
        }

        public ConnectPopup Build(ConnectPopupState state, Action onClose)
        {
            State = state;
            OnClose = onClose;

            SetTexts(state);

            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.CONNECT);
            Services.ViewService.CarView.ShowBlend(0.4f);
            enableButtons();
            return this;
        }

        public override void Destroy()
        {
        }

        private void SetTexts(ConnectPopupState state)
        {
            // Only SERVER_MAINTENANCE gets the maintenance texts; every other state gets the plain
            // ones.
            bool maintenance = state == ConnectPopupState.SERVER_MAINTENANCE;
            getTextField("MainWindow/Ribbon/Title").text = Services.TranslationService.Translate(
                maintenance ? LockitList.ConnectPopup_TitleMaintenance : LockitList.ConnectPopup_Title);
            getTextField("MainWindow/Message").text = Services.TranslationService.Translate(
                maintenance ? LockitList.ConnectPopup_DescriptionMaintenance : LockitList.ConnectPopup_Description);
            getTextField(RetryButton + "/Text").text = Services.TranslationService.Translate(
                maintenance ? LockitList.ConnectPopup_ButtonOkMaintenance : LockitList.ConnectPopup_ButtonOk);
        }

        private void Retry()
        {
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.InputService.Activate();
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            // The popup is hidden before the callback runs, so the callback can show a connect
            // popup again.
            Services.PopupService.Hide(this);

            // The action is copied and cleared first, so a callback that rebuilds this popup with
            // a new action keeps that new action.
            var onClose = OnClose;
            OnClose = null;
            onClose?.Invoke();
        }
    }
}
