/*
 * Shows a popup telling the player a Facebook connection failed, and runs a caller-supplied action
 * once the popup has animated out. The constructor builds the prefab, wires both buttons to the
 * same close path and fills the translated texts once. Build must then be called on each show: it
 * stores the callback, blocks input, reports the popup type and dims the car view. Closing
 * disables the buttons and starts the show-out animation. The FxComponent callback for that
 * animation then hides the popup, removes the dim and invokes the stored action.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using System;
using UnityEngine;

namespace Welnevan.View
{
    public class FacebookFailPopup : BaseGui, IBaseCarPopup
    {
        public static string GUI = "FacebookConnectFailedScreen";
        private readonly ICarServices Services;
        public GameObject GO => go;
        private Action OnClose;

        public FacebookFailPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;

            this.go = services.PrefabFactoryService.Create(GUI);

            AddListeners();
            SetTexts();
        }

        public void Back()
        {
            // Back reuses the close button's click, so the back action follows the same animated
            // close path.
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public FacebookFailPopup Build(Action onClose)
        {
            OnClose = onClose;
            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.FACEBOOK);
            Services.ViewService.CarView.ShowBlend(0.4f);
            enableButtons();
            return this;
        }

        public override void Destroy()
        {

        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonOkAnim/ButtonOk", Close);
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", Close);

            go.AddComponent<FxComponent>().SetCallback("FacebookConnectFailedScreenShowOut", OnShowOut);
        }

        private void Close()
        {
            disableButtons();
            // Hiding waits for OnShowOut, which is registered with FxComponent under the show-out
            // name. Disabling the buttons first stops a second tap from starting the animation
            // again.
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            
        }

        private void OnShowOut(GameObject obj)
        {
            Services.PopupService.Hide(this);
            Services.ViewService.CarView.HideBlend();
            OnClose?.Invoke();
        }

        private void SetTexts()
        {
            getTextField("MainWindow/Ribbon/Title").text = Services.TranslationService.Translate("FacebookFailPopup_Title");
            getTextField("MainWindow/Message").text = Services.TranslationService.Translate("FacebookFailPopup_Description");
            getTextField("MainWindow/ButtonOkAnim/ButtonOk/Text").text = Services.TranslationService.Translate("FacebookFailPopup_ButtonOk");
        }
    }
}
