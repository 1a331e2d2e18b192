/*
 * Confirms a life refill. The popup uses the shared "ConfirmScreen" prefab and the same show-out
 * animation event as the fuel confirmation, but with its own translation keys and the LIFES popup
 * type. Build refills lives through LifeService as soon as it runs, before any button press.
 * Either button plays the show-out animation, after which the blend and input are restored, the
 * popup is hidden and the caller's callback runs.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
    public class LifesConfirmPopup : BaseGui, IBaseCarPopup
    {
        
        private readonly ICarServices Services;
        /// <summary>
        /// Optional callback, replaced on every Build and run only after the popup has fully
        /// closed.
        /// </summary>
        private Action OnClose;
        public static string GUI = "ConfirmScreen";

        public GameObject GO
        {
            get { return go; }
        }

        public LifesConfirmPopup(ICarServices services) : base(services.AudioService)
        {
            this.Services = services;
            this.go = services.PrefabFactoryService.Create(GUI);
            AddListeners();
            
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
        }

        public LifesConfirmPopup Build(Action onClose)
        {
            OnClose = onClose;
            this.Services.InputService.Deactivate();
            this.Services.EventService.PopupChanged(PopupType.LIFES);
            this.Services.ViewService.CarView.ShowBlend(0.4f);
            Services.AudioService.Play("banner_boost_buy", 1f);
            SetupView();
            // RefillLifes is called without any check here. NoLifesPopup checks CanRefill before
            // it asks for this confirmation.
            Refill();
            enableButtons();
            return this;
        }

        /// <summary>
        /// Nothing is subscribed to outside events, so there is nothing to detach.
        /// </summary>
        public override void Destroy()
        {
        }
        
        private void SetupView()
        {
            ((TMPro.TMP_Text) getTextField("MainWindow/Ribbon/Title")).text = Services.TranslationService.Translate("LifesConfirmPopup_Title");
            ((TMPro.TMP_Text) getTextField("MainWindow/ButtonsOkAnim/ButtonOk/Text")).text = Services.TranslationService.Translate("LifesConfirmPopup_Button");
            ((TMPro.TMP_Text) getTextField("MainWindow/SlotsBG/Description")).text = Services.TranslationService.Translate("LifesConfirmPopup_Description");
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClicked);
            addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk", OnCloseClicked);
            // Always adds a new FxComponent and ties OnShowOut to the "ConfirmScreenShowOut"
            // animation event.
            go.AddComponent<FxComponent>().SetCallback("ConfirmScreenShowOut", OnShowOut, 0.95f);
        }


        private void Refill()
        {
            Services.LifeService.RefillLifes();
        }
        
        private void OnCloseClicked()
        {
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            // Buttons are disabled at the start of the animation, so repeated taps cannot start it
            // twice.
            disableButtons();
        }

        private void OnShowOut(GameObject obj)
        {
            this.Services.EventService.PopupChanged(PopupType.NONE);
            
            this.Services.ViewService.CarView.HideBlend();
            this.Services.InputService.Activate();
            this.Services.PopupService.Hide(this);
            // Runs after input is active and the popup has been hidden, so the callback may open
            // another popup.
            OnClose?.Invoke();
        }
    }
}
