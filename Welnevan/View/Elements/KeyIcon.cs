/*
 * Shows a key icon in the left icon container. When clicked, it dims the view, blocks input and
 * opens a tutorial popup, and closing the popup restores both. Show creates the icon hidden and
 * activates it only when the episode service reports the next episode available, while ForceShow
 * skips that check. Position exposes the icon's world position.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View.Elements
{
    public class KeyIcon : BaseGui, IKeyIcon, ICarViewElement
    {
        private readonly ICarServices Services;

        public string Name
        {
            get { return "KeyIcon"; }
        }

        public Vector2 Position
        {
            // This is valid only after Show or ForceShow has created go.
            get { return go.transform.position; }
        }

        public KeyIcon(ICarServices services) : base(services.AudioService)
        {
            Services = services;
        }

        /** Shows only when NextEpisodeAvailable. */
        public void Show()
        {
            CreateIfEmpty();
            if (Services.EpisodeService.NextEpisodeAvailable())
            {
                SetActive(true);
            }
        }

        /** Shows instantly. */
        public void ForceShow()
        {
            CreateIfEmpty();
            SetActive(true);
        }

        public void Hide()
        {
            if (go != null)
            {
                SetActive(false);
            }
        }

        private void CreateIfEmpty()
        {
            if(go == null)
            {
                go = Services.PrefabFactoryService.Create("IconKeyWindow");
                go.transform.SetParent(Services.CarView.LeftIconContainer, false);
                addOnClickEvent("IconDailySpin/IconDailySpin/Button", OnClicked);
                // A new icon starts inactive, so Show can turn it on only when the episode check
                // passes.
                SetActive(false);
            }
        }

        private void OnClicked()
        {
            // ShowBlend and Deactivate are undone by HideBlend and Activate in OnInfoClose, which
            // is passed to the popup as its close callback.
            Services.CarView.ShowBlend(0, 0, 0, 0);
            Services.InputService.Deactivate();
            Services.PopupService.ShowSimpleTutorial("EpisodeChest_ButtonContinue", "EpisodeChest_Tutorial", OnInfoClose);
        }

        private void OnInfoClose()
        {
            Services.CarView.HideBlend();
            Services.InputService.Activate();
        }

        private void SetActive(bool value)
        {
            go.SetActive(value);
            // The left container is rebuilt so neighbouring icons reflow after the visibility
            // change.
            Services.CarView.RebuildLeftContainerLayout();
        }
    }
}
