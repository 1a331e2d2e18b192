/*
 * Panel that asks whether to use a boost. The pooled object is created lazily on the first Show or
 * button-state change, parented to the main canvas and kept inactive until shown. Show fills in
 * the boost icon, a shared tip and the button labels. Yes and No report the choice through the
 * event service. Hide plays the show-out animation, and its callback deactivates the object and
 * clears IsOpen. The tip is created once and reused for later boost types.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View.Game.BoostPanel
{
    public class BoostUsePanel : BaseGui, IBoostUsePanel
    {
        private readonly IApplicationServices Services;

        public BoostUsePanel(IApplicationServices services) : base(services.AudioService) {
            Services = services;
        }

        public IBoostUsePanelTip Tip { get; set; }
        public bool IsOpen { get; private set; }

        public void Show(BoostType type) {
            // IsOpen stays true until the hide animation finishes, so any Show call between Show
            // and OnHidden is ignored.
            if (IsOpen) {
                return;
            }
            IsOpen = true;

            if (go == null) {
                CreateGo();
            }
            // Moved to the last sibling so it draws above the canvas's other children.
            go.transform.SetAsLastSibling();
            go.SetActive(true);
            enableButtons();
            SetBoostIcon(type);
            CreateTip(type);

            // Labels are translated only outside the editor; in the editor the prefab's own text
            // stays.
            if (!Services.IsEditor) {
                getTextField("ButtonYesAnim/ButtonYes/Text").text = Services.TranslationService.Translate("UseBoostPopup_ButtonYes");
                getTextField("ButtonNoAnim/ButtonNo/Text").text = Services.TranslationService.Translate("UseBoostPopup_ButtonCancel");
            }
        }

        public void Hide() {
            // Hide before the object exists does nothing.
            if (go == null) {
                return;
            }
            disableButtons();
            Tip.Hide();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        public void SetYesButtonState(bool enable) {
            if (go == null) {
                // Button states can be set before the first Show, so the object is created here
                // too; it stays inactive until Show.
                CreateGo();
            }
            getChild("ButtonYesAnim/ButtonYes").GetComponent<Button>().interactable = enable;
        }

        public void SetNoButtonState(bool enable) {
            if (go == null) {
                CreateGo();
            }
            getChild("ButtonNoAnim/ButtonNo").GetComponent<Button>().interactable = enable;
        }

        public override void Destroy() {
            // Nothing goes back to the pool if the object was never created.
            if (go == null) {
                return;
            }
            if (Tip != null) {
                Tip.Destroy();
            }
            RemoveListeners();
            Services.PoolService.SetObject(go);
        }

        private void CreateGo() {
            go = Services.PoolService.GetObject("View/Elements/BoosterUseScreen");
            AddCallbacks();
            go.transform.SetParent(Services.LayerService.GetCanvas(), false);
            // Created inactive so it stays hidden until Show activates it.
            go.SetActive(false);
        }

        private void SetBoostIcon(BoostType type) {
            getChild("ButtonBoosterInfoAnim/ButtonBoosterInfo/IconPlaceholder").GetComponent<Image>().sprite = Services.SpriteFactoryService.GetDynamic(GetSpriteType(type));
        }

        private void AddCallbacks() {
            addOnClickEvent("ButtonNoAnim/ButtonNo", OnNoClick);
            addOnClickEvent("ButtonYesAnim/ButtonYes", OnYesClick);
            addOnClickEvent("ButtonBoosterInfoAnim/ButtonBoosterInfo", OnBoosterInfoClick);
            // GetOrCreateFxComponent adds an FxComponent only when the object lacks one, so
            // repeated creation does not stack components.
            GetOrCreateFxComponent().SetCallback("BoosterUseScreenShowOut", OnHidden, 0.99f);
        }

        private FxComponent GetOrCreateFxComponent() {
            FxComponent fxComponent = go.GetComponent<FxComponent>();
            return fxComponent == null ? go.AddComponent<FxComponent>() : fxComponent;
        }

        private void OnHidden(GameObject obj) {
            go.SetActive(false);
            IsOpen = false;
        }

        private void OnNoClick() {
            Services.EventService.BoostChoice(false);
        }

        private void OnYesClick() {
            Services.EventService.BoostChoice(true);
        }

        private string GetSpriteType(BoostType type) {
            if (type == BoostType.CLEAN) {
                return SpriteUtils.CLEAN_ICON;
            }
            else if (type == BoostType.POLICE) {
                return SpriteUtils.POLICE_ICON;
            }
            // Any type other than CLEAN and POLICE, including REWIND, gets the rewind icon.
            return SpriteUtils.REWIND_ICON;
        }

        private void CreateTip(BoostType type) {
            if (Tip == null) {
                // The tip is built once, and only its texts change for each boost type.
                Tip = new BoostUsePanelTip(Services);
            }
            Tip.SetBoostType(type);
        }

        private void OnBoosterInfoClick() {
            Tip.Clicked();
        }
    }
}
