/*
 * Manages a pooled tip popup that explains the locked garage and is toggled by the padlock click.
 * A three-state machine keeps transitions in order. Show sets Shown and activates the popup; Hide
 * fires the show-out animation and moves to Hidding; the Fx completion callback then deactivates
 * the object and returns to Hidden. Player input, and popups changing to NONE, also hide it.
 * Destroy removes listeners and returns the object to the pool.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View.Game.PointsBar
{
    public class GarageTipPanel : BaseGui, IGarageTipPanel
    {
        private enum GarageTipPanelState
        {
            Hidden,
            Hidding,
            Shown
        }

        private readonly IApplicationServices Services;

        private GarageTipPanelState state;

        public GarageTipPanel(IApplicationServices services) : base(services.AudioService)
        {
            Services = services;
            go = Services.PoolService.GetObject("GarageTipRect");
            go.transform.SetParent(Services.LayerService.GetPopupCanvas(), false);
            // A pooled object may already carry an FxComponent, so that one is reused instead of
            // adding a second.
            IFxComponent c = go.GetComponent<FxComponent>() ?? go.AddComponent<FxComponent>();
            c.SetCompletedCallback("BoosterLockTipShowOut", OnTipHidden);
            addOnClickEvent("Tip", Hide);
            Services.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
            Services.EventService.AddListener<PopupChangeEvent>(OnPopupChange);
            getTextField("Tip/Description").text = Services.TranslationService.Translate("BoostTipPanel_GarageDescription");
            // The popup starts inactive while state holds its default, Hidden.
            go.SetActive(false);
        }

        public void Clicked()
        {
            // Clicks during Hidding are ignored, so the tip cannot reopen until the exit animation
            // has finished.
            if (state == GarageTipPanelState.Hidden)
            {
                Show();
            }
            else if (state == GarageTipPanelState.Shown)
            {
                Hide();
            }
        }

        public override void Destroy()
        {
            RemoveListeners();
            Services.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
            Services.EventService.RemoveListener<PopupChangeEvent>(OnPopupChange);
            Services.PoolService.SetObject(go);
        }

        void Hide()
        {
            // Only the Shown state starts the exit, so repeated Hide calls from input events do
            // not retrigger the animation.
            if (state == GarageTipPanelState.Shown)
            {
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
                state = GarageTipPanelState.Hidding;
            }
        }

        void Show()
        {
            Services.AnalyticsService.Helper.DisplayPopupToUnlockClicked("garage");
            state = GarageTipPanelState.Shown;
            Services.AnalyticsService.DesignEvent("Tip", "Garage");
            go.SetActive(true);
        }

        private void OnTipHidden(GameObject obj)
        {
            go.SetActive(false);
            state = GarageTipPanelState.Hidden;
        }

        void OnPlayerInput(PlayerInputEvent e)
        {
            Hide();
        }

        void OnPopupChange(PopupChangeEvent e)
        {
            // The tip is hidden only when the popup change leaves no popup open.
            if (e.type == PopupType.NONE)
            {
                Hide();
            }
        }
    }
}
