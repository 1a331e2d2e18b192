/*
 * Shows an update prompt whose single button logs an analytics event and opens the store page.
 * Build enables that button and fills the translated texts.
 */
using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    public class ForceUpdatePopup : BaseGui, IBaseCarPopup
    {
        public static string GUI = "ForceUpdatePopup";

        private readonly ICarServices Services;
        public GameObject GO => go;

        public ForceUpdatePopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            this.go = services.PrefabFactoryService.Create(GUI);

            AddListeners();
        }
        public ForceUpdatePopup Build()
        {
            // Build blocks no input and adds no dim to the car view.
            enableButtons();
            SetText();

            return this;
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk", OnUpdateClicked);
        }

        /// <summary>
        /// The popup stays open after the click, since no listener here hides it.
        /// </summary>
        private void OnUpdateClicked()
        {
            Services.AnalyticsService.Helper.ForceUpdateButtonClicked();
            Services.ReviewService.ShowMarketPage();
        }

        /// <summary>
        /// The back action is ignored, so the prompt cannot be dismissed that way.
        /// </summary>
        public void Back()
        {

        }

        private void SetText()
        {
            getTextField("MainWindow/Title").text = Services.TranslationService.Translate("NativeUpdate_Title");
            getTextField("MainWindow/Description").text = Services.TranslationService.Translate("NativeUpdate_Description");
            getTextField("MainWindow/ButtonsOkAnim/ButtonOk/Text").text = Services.TranslationService.Translate("NativeUpdate_Button");
        }


    }
}
