/*
 * Shows the daily spin icon in the right icon container once the spin feature is fully unlocked.
 * Show either displays the icon at once or waits for the unlock event. ShowIcon takes an object
 * from the pool if none was given through SetGameObject, subscribes to the free spin timer and
 * activates the icon. While the remaining time is above zero the timer is shown; at zero the ready
 * label replaces it.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View.Elements
{
    public class SpinIcon : BaseGui, ISpinIcon
    {
        private readonly ICarServices Services;

        public string Name { get { return "SpinIcon"; } }

        private TMPro.TextMeshProUGUI timeText;
        private TMPro.TextMeshProUGUI freeSpinText;
        private GameObject payComponent;

        public SpinIcon(ICarServices services) : base(services.AudioService)
        {
            Services = services;
        }

        public void Show()
        {
            if (Services.UnlockService.Spin.State == UnlockState.Full)
            {
                ShowIcon(UnlockState.Full);
            }
            else
            {
                // Waits for the unlock. ShowIcon ignores any unlock state other than Full, and on
                // Full it removes itself.
                Services.UnlockService.Spin.OnUnlock += ShowIcon;
            }
        }

        public void SetGameObject(GameObject gameObject)
        {
            go = gameObject;
            // A supplied object is prepared the same way as a pooled one, and CreateIfEmpty will
            // then not take another object from the pool.
            PrepareGameObject();
        }

        private void ShowIcon(UnlockState state)
        {
            if (state != UnlockState.Full)
                return;

            // Unsubscribing before anything else means that a later unlock event does not run
            // ShowIcon again.
            Services.UnlockService.Spin.OnUnlock -= ShowIcon;
            CreateIfEmpty();
            Services.SpinService.FreeSpinManager.OnSpinTimeChanged += OnSpinTimeChanged;
            SetActive(true);
        }

        public void Hide()
        {
            // With no object, ShowIcon has never run, so there is no timer subscription to remove.
            if (go != null)
            {
                SetActive(false);
                Services.SpinService.FreeSpinManager.OnSpinTimeChanged -= OnSpinTimeChanged;
            }
            else
            {
                Services.UnlockService.Spin.OnUnlock -= ShowIcon;
            }
        }

        private void SetActive(bool value)
        {
            go.SetActive(value);
            Services.CarView.RebuildRightContainerLayout();
        }

        private void CreateIfEmpty()
        {
            if (go != null)
            {
                return;
            }

            // Only taken from the pool when no object was supplied earlier.
            go = Services.PoolService.GetObject("IconDailySpin", true);
            PrepareGameObject();
        }

        private void PrepareGameObject()
        {
            go.transform.SetParent(Services.CarView.RightIconContainer, false);
            timeText = getTextField("TimeImg/Time");
            freeSpinText = getTextField("Free Spin");
            payComponent = getChild("TimeImg").gameObject;
            freeSpinText.text = Services.TranslationService.Translate("SpinReadyLabel");
            getTextField("IconDailySpin/Button/DailySpin_Text").text = Services.TranslationService.Translate("SpinIconLabel");
            addOnClickEvent("IconDailySpin/Button", OnClicked);
        }

        private void OnSpinTimeChanged(long value)
        {
            // Negative times are clamped to zero. For example, -500 is shown as zero and counts as
            // spin ready.
            var timeValue = System.Math.Max(0, value);
            timeText.text = TimeSpanExtension.HumanizeBig(System.TimeSpan.FromMilliseconds(timeValue));
            // Exactly one of the timer and the ready label is visible after each tick.
            payComponent.gameObject.SetActive(timeValue != 0);
            freeSpinText.gameObject.SetActive(timeValue == 0);
        }

        private void OnClicked()
        {
            Services.AudioService.Play("daily_spin_open", 1f);
            Services.PopupService.ShowSpin(null);
        }
    }
}
