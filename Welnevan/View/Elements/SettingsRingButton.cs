/*
 * Wraps a SettingsRing behind the settings button and passes enable, disable, reparenting and hide
 * calls on to it. Clicking the button toggles the ring and sets the button canvas sort order to -4
 * when the ring is extended and -12 otherwise. The ring's onHide callback also sets -12 when the
 * ring hides. The button object comes from the SettingsButton prefab, starts inactive, and is
 * deactivated after its show-out clip completes.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;
using UnityEngine.Events;

namespace Welnevan.View.Elements
{
    public class SettingsRingButton : BaseGui, ISettingsRingButton
    {
        public const string SettingsButtonShowOutClip = "SettingsButtonShowOut";

        private readonly ICarServices Services;

        public string Name { get { return "SettingsRingButton"; } }

        public ISettingsRing Ring { get; set; }

        public SettingsRingButton(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            // The lambda reads go only when the ring hides, and the ring is not shown during
            // construction, so CreateGo below has assigned go before the lambda can run.
            Ring = new SettingsRing(Services, () =>
            {
                Services.LayerService.SetSortingOrder(go.GetComponent<Canvas>(), -12);
            });
            CreateGo();
            SetupGo();
        }

        public void Disable()
        {
            disableButtons();
            Ring.Disable();
        }

        public void Enable()
        {
            enableButtons();
            Ring.Enable();
        }

        public void SetParentToGameCanvas()
        {
            // The ring is moved first and then the button, so both end up on the same canvas.
            Ring.SetParentToGameCanvas();
            go.transform.SetParent(Services.LayerService.GetGameCanvas(), false);
        }

        public void SetParentToCanvas()
        {
            Ring.SetParentToCanvas();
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
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            // With the default SettingsRing, Ring.Hide does nothing unless the ring is extended.
            // Hiding the button while the ring is closed therefore only animates the button.
            Ring.Hide();
        }

        private void CreateGo()
        {
            go = Services.PrefabFactoryService.Create("SettingsButton");
            go.transform.SetParent(Services.LayerService.GetCanvas(), false);
            go.transform.SetAsLastSibling();
        }

        private void SetupGo()
        {
            go.SetActive(false);
            AddListeners();
        }

        private void AddListeners()
        {
            addOnClickEvent("ButtonSettingsAnim/ButtonSettings", OnSettingsClicked);
            // Deactivation waits for the completion of the show-out clip, as in SettingsButton.
            go.AddComponent<FxComponent>().SetCompletedCallback(SettingsButtonShowOutClip, OnShowOut);
        }

        private void OnShowOut(GameObject obj)
        {
            go.SetActive(false);
        }

        private void OnSettingsClicked()
        {
            // IsExtended is read after the toggle. If the ring refused to open, it stays false and
            // the order goes back to -12.
            Ring.ChangeVisibility();
            if (Ring.IsExtended)
            {
                Services.LayerService.SetSortingOrder(go.GetComponent<Canvas>(), -4);
            }
            else
            {
                Services.LayerService.SetSortingOrder(go.GetComponent<Canvas>(), -12);
            }
        }
    }
}
