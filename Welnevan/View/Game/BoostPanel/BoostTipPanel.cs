/*
 * Shows a pooled tooltip for a locked boost: its title, a description that includes the unlock
 * level from the settings, and a corner pointing at the clicked slot. Visibility is a three-state
 * machine. Show moves HIDDEN to SHOWN, Hide starts the show-out animation and moves SHOWN to
 * HIDING, and that animation's completion callback deactivates the object and returns to HIDDEN.
 * Clicks on the tip itself, default player input and a popup change to none all call Hide. Destroy
 * removes the listeners and hands the object back to the pool.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.TranslationServices;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using TMPro;
using System.Collections.Generic;

namespace Welnevan.View.Game.BoostPanel
{
    public class BoostTipPanel : BaseGui, IBoostTipPanel
    {
        /// <summary>
        /// HIDDEN is the first member and so the default value, which means a new panel starts
        /// hidden without state being assigned.
        /// </summary>
        private enum BoostTipPanelState
        {
            HIDDEN,
            HIDING,
            SHOWN
        }

        private readonly IApplicationServices Services;
        private BoostTipPanelState state;
        /// <summary>
        /// Type whose tip is showing, stored in its absolute form; Hide resets it to NONE.
        /// </summary>
        private BoostType boostType;

        public BoostTipPanel(IApplicationServices services) : base(services.AudioService)
        {
            this.Services = services;

            go = Services.PoolService.GetObject("TipRect", true);
            // Passing false keeps the pooled object's local position, rotation and scale when it
            // is reparented under the popup canvas.
            go.transform.SetParent(Services.LayerService.GetPopupCanvas(), false);
            FxComponent component = go.GetComponent<FxComponent>() ?? go.AddComponent<FxComponent>();
            // While HIDING, Clicked and Hide do nothing, so the panel stays in that state until
            // this callback fires.
            component.SetCompletedCallback("BoosterLockTipShowOut", OnTipHidden);

            addOnClickEvent("Tip", HideTooltipIfShown);

            Services.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
            Services.EventService.AddListener<PopupChangeEvent>(OnPopupChange);

            go.SetActive(false);
        }

        public virtual void Clicked(BoostType type, int place)
        {
            // Cases: SHOWN with the same type or with NONE closes the tip; SHOWN with another type
            // rewrites the content in place without replaying the show; HIDDEN with a real type
            // shows it; NONE while hidden, and any click while HIDING, is ignored.
            if (state == BoostTipPanelState.SHOWN && (type == boostType || type == BoostType.NONE))
            {
                Hide();
                return;
            }

            if (state == BoostTipPanelState.SHOWN && type != BoostType.NONE)
            {
                SetDataByType(type, place);
            }
            else if (state == BoostTipPanelState.HIDDEN && type != BoostType.NONE)
            {
                Show(type, place);
            }
        }

        public override void Destroy()
        {
            RemoveListeners();
            Services.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
            Services.EventService.RemoveListener<PopupChangeEvent>(OnPopupChange);

            Services.PoolService.SetObject(go);
        }

        public void Hide()
        {
            if (state == BoostTipPanelState.SHOWN)
            {
                // Only the show-out trigger fires here; the object stays active until the
                // completion callback.
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
                state = BoostTipPanelState.HIDING;
                boostType = BoostType.NONE;
            }
        }

        private void Show(BoostType type, int place)
        {
            go.SetActive(true);
            SetDataByType(type, place);

            state = BoostTipPanelState.SHOWN;
        }

        private void OnTipHidden(GameObject obj)
        {
            go.SetActive(false);
            state = BoostTipPanelState.HIDDEN;
        }

        private void SetDataByType(BoostType type, int place)
        {
            boostType = BoostUtils.AbsoluteBoost(type);
            // Find matches the raw type, not the absolute one, and returns null if the settings
            // hold no such boost, in which case reading unlockLevel below throws.
            Boost boostLevel = Services.SettingsService.GetBoosts().Find(b => b.Type == type);

            TextMeshProUGUI tipDescription = getTextField("Tip/Description");
            ITranslator translationService = Services.TranslationService;
            string translationName = GetDescriptionByType(type);
            // The unlock level goes in as the "level" token; for example, an unlockLevel of 12
            // gives the description level = 12.
            Dictionary<string, object> tokens = new Dictionary<string, object> { { "level", boostLevel.unlockLevel } };
            tipDescription.text = translationService.Translate(translationName, tokens);

            getTextField("Tip/BoosterName").text = Services.TranslationService.Translate(GetTitleByType(type));

            // Example: place 1 activates only Corner2; a place outside 0 to 2 hides all three, and
            // the centre corner is always hidden.
            for (int i = 0; i < 3; i++)
                getChild("Tip/Corner" + (i + 1)).gameObject.SetActive(place == i);
            getChild("Tip/CornerCenter").gameObject.SetActive(false);
        }

        /// <summary>
        /// Any type other than CLEAN or POLICE, mega police included, gets the joker keys;
        /// GetTitleByType uses the same mapping.
        /// </summary>
        private string GetDescriptionByType(BoostType type)
        {
            if (type == BoostType.CLEAN)
            {
                return "BoostTipPanel_ClownDescription";
            }
            else if (type == BoostType.POLICE)
            {
                return "BoostTipPanel_PoliceDescription";
            }
            else
            {
                return "BoostTipPanel_JokerDescription";
            }
        }

        private string GetTitleByType(BoostType type)
        {
            if (type == BoostType.CLEAN)
            {
                return "BoostTipPanel_ClownTitle";
            }
            else if (type == BoostType.POLICE)
            {
                return "BoostTipPanel_PoliceTitle";
            }
            else
            {
                return "BoostTipPanel_JokerTitle";
            }
        }

        private void HideTooltipIfShown()
        {
            Hide();
        }

        private void OnPlayerInput(PlayerInputEvent e)
        {
            // Only default player input closes the tip; other input types leave it open.
            if (e.type == PlayerInputType.DEFAULT) Hide();
        }

        private void OnPopupChange(PopupChangeEvent e)
        {
            if (e.type == PopupType.NONE) Hide();
        }
    }
}
