/*
 * Manages a settings button that is created inactive on the main canvas and opens the settings
 * popup when pressed. Show enables its buttons and activates it. Hide disables the buttons and
 * starts the show-out animation; the object is deactivated only when the FxComponent reports that
 * clip as completed. The parent methods move the same object between the game canvas and the main
 * canvas.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;
using UnityEngine.Events;

namespace Welnevan.View.Elements
{
    public class SettingsButton : BaseGui, ISettingsButton
    {
        public const string SettingsButtonShowOutClip = "SettingsButtonShowOut";

        private readonly ICarServices Services;

        public string Name { get { return "SettingsButton"; } }

        public SettingsButton(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            CreateGo();
            SetupGo();
        }

        public void Disable()
        {
            disableButtons();
        }

        public void Enable()
        {
            enableButtons();
        }

        public void SetParentToGameCanvas()
        {
            go.transform.SetParent(Services.LayerService.GetGameCanvas(), false);
        }

        public void SetParentToCanvas()
        {
            go.transform.SetParent(Services.LayerService.GetCanvas(), false);
        }

        public void Show()
        {
            Enable();
            go.SetActive(true);
        }

        public void Hide()
        {
            Disable();
            // Deactivation is left to OnShowOut so that the exit animation can play first.
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void CreateGo()
        {
            go = Services.PrefabFactoryService.Create("SettingsButton");
            go.transform.SetParent(Services.LayerService.GetCanvas(), false);
            // It is placed as the last sibling so it draws above the other children of the canvas.
            go.transform.SetAsLastSibling();
        }

        private void SetupGo()
        {
            // The button starts inactive, so Show is needed to make it visible.
            go.SetActive(false);
            AddListeners();
        }

        private void AddListeners()
        {
            addOnClickEvent("ButtonSettingsAnim/ButtonSettings", OnSettingsClicked);
            go.AddComponent<FxComponent>().SetCompletedCallback(SettingsButtonShowOutClip, OnShowOut);
        }

        private void OnShowOut(GameObject obj)
        {
            go.SetActive(false);
        }

        private void OnSettingsClicked()
        {
            Services.PopupService.ShowSettings();
        }
    }
}
