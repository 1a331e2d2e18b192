/*
 * Asks the player to confirm logging out of Facebook, then returns them to the settings popup.
 * Build enables the buttons, fills the texts, blocks input, reports the popup type and dims the
 * car view. The no and close buttons only run the show-out animation, while the yes button logs
 * out first. In every case OnShowOut restores popup type, dim and input, hides this popup and
 * shows settings.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
    public class FacebookLogOutPopup : BaseGui, IBaseCarPopup
    {
        public static string GUI = "FacebookLogOutPopup";

        private readonly ICarServices Services;
        public GameObject GO => go;

        public FacebookLogOutPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;

            this.go = services.PrefabFactoryService.Create(GUI);

            AddListeners();
        }

        public FacebookLogOutPopup Build()
        {
            enableButtons();
            // Texts are set on each Build rather than in the constructor, so they are translated
            // again on every showing.
            SetTexts();

            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.FACEBOOK);
            Services.ViewService.CarView.ShowBlend(0.4f);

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
            addOnClickEvent("MainWindow/ButtonPlayAnim/ButtonPlay", Close);
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", Close);
            addOnClickEvent("MainWindow/ButtonQuitAnim/ButtonQuit", OnYesClicked);

            // An FxComponent already on the prefab is reused and is only added when missing, so a
            // single component carries the show-out callback.
            var fx = go.GetComponent<FxComponent>();

            if (fx == null)
            {
                fx = go.AddComponent<FxComponent>();
            }

            fx.SetCallback("QuitLevelPopupShowOut", OnShowOut);
        }

        private void OnYesClicked()
        {
            // The logout is requested before the animation starts, so it has already been issued
            // by the time settings reappear.
            Services.FacebookService.LogOut();
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void Close()
        {
            disableButtons(); 
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            Services.InputService.Activate();
            Services.PopupService.Hide(this);
            // Settings opens after either answer, because close, no and yes all end in this
            // callback.
            Services.PopupService.ShowSettings();
        }

        private void SetTexts()
        {
            getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("FacebookLogOutPopup_Title");
            getTextField("MainWindow/Goal/Description").text = Services.TranslationService.Translate("FacebookLogOutPopup_Description");
            getTextField("MainWindow/ButtonPlayAnim/ButtonPlay/Text").text = Services.TranslationService.Translate("FacebookLogOutPopup_ButtonNo");
            getTextField("MainWindow/ButtonQuitAnim/ButtonQuit/Text").text = Services.TranslationService.Translate("FacebookLogOutPopup_ButtonYes");
        }
    }
}
