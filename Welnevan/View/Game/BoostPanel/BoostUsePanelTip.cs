/*
 * Info tip shown over the boost-use panel. The constructor takes a pooled tip object, places it on
 * the popup canvas, shows only the center corner and deactivates it. A small state machine tracks
 * it: Clicked toggles between shown and hiding, and a tap on the tip or Hide starts the hide
 * animation. The animation's completed callback deactivates the object and returns the state to
 * hidden. SetBoostType only swaps the translated title and description.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.Layer;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View.Game.BoostPanel
{
    public class BoostUsePanelTip : BaseGui, IBoostUsePanelTip
    {
        private readonly IApplicationServices Services;
        /// <summary>
        /// Starts as HIDDEN, the enum's default member, which matches the object being inactive
        /// after construction.
        /// </summary>
        private BoostUsePanelTipState state;

        public BoostUsePanelTip(IApplicationServices services) : base(services.AudioService) {
            Services = services;
            go = Services.PoolService.GetObject("View/Elements/TipRect");
            go.transform.SetParent(Services.LayerService.GetPopupCanvas(), false);

            getChild("Tip/Corner1").gameObject.SetActive(false);
            getChild("Tip/Corner2").gameObject.SetActive(false);
            getChild("Tip/Corner3").gameObject.SetActive(false);
            getChild("Tip/CornerCenter").gameObject.SetActive(true);

            // Tapping the tip itself closes it through Hide.
            addOnClickEvent("Tip", Hide);
            go.SetActive(false);

            FxComponent fxComponent = GetOrCreateFxComponent();
            // The completed callback, not ShowOut, sets HIDDEN, so the state follows the
            // animation.
            fxComponent.SetCompletedCallback("BoosterLockTipShowOut", OnTipHidden);
        }


        /// <summary>
        /// HIDING covers the hide animation; Clicked ignores this state, so the tip cannot reappear
        /// before the animation ends.
        /// </summary>
        private enum BoostUsePanelTipState {

            HIDDEN, HIDING, SHOWN
        }


        public void SetBoostType(BoostType type) {
            getTextField("Tip/Description").text = Services.TranslationService.Translate(GetDescriptionByType(type));
            getTextField("Tip/BoosterName").text = Services.TranslationService.Translate(GetTitleByType(type));
        }

        public void Clicked() {
            if (state == BoostUsePanelTipState.SHOWN) {
                ShowOut();
            }
            else if (state == BoostUsePanelTipState.HIDDEN){
                state = BoostUsePanelTipState.SHOWN;
                go.SetActive(true);
            }
        }

        /// <summary>
        /// Only a shown tip starts the hide animation; calls while hidden or hiding do nothing.
        /// </summary>
        public virtual void Hide() {
            if (state != BoostUsePanelTipState.SHOWN)
                return;
            ShowOut();
        }

        public override void Destroy() {
            RemoveListeners();
            Services.PoolService.SetObject(go);
        }

        private void OnTipHidden(GameObject obj) {
            go.SetActive(false);
            state = BoostUsePanelTipState.HIDDEN;
        }

        private string GetDescriptionByType(BoostType type) {
            if (type == BoostType.CLEAN) {
                return "BoostUsePanelTip_CleanDescription";
            }
            else if (type == BoostType.POLICE) {
                return "BoostUsePanelTip_PoliceDescription";
            }
            // Any type other than CLEAN and POLICE falls back to the rewind keys.
            return "BoostUsePanelTip_RewindDescription";
        }

        private string GetTitleByType(BoostType type) {
            if (type == BoostType.CLEAN) {
                return "BoostUsePanelTip_CleanTitle";
            }
            else if (type == BoostType.POLICE) {
                return "BoostUsePanelTip_PoliceTitle";
            }
            return "BoostUsePanelTip_RewindTitle";
        }

        private void ShowOut() {
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            state = BoostUsePanelTipState.HIDING;
        }

        private FxComponent GetOrCreateFxComponent() {
            FxComponent fxComponent = go.GetComponent<FxComponent>();
            return fxComponent == null ? go.AddComponent<FxComponent>() : fxComponent;
        }

    }
}
