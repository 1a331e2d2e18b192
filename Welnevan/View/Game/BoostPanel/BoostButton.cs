/*
 * Wraps one boost slot of the in-game boost panel: it shows the boost icon, the remaining count
 * and a free label, and passes clicks on the slot or its padlock to callbacks given by the owner.
 * Build must run once after construction, since it wires the callbacks and does the first render
 * from the game state. After that, the owner calls SetBoostCount, SetState and SetFreeState to
 * update the slot. Destroy only detaches the click listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;

namespace Welnevan.View.Game.BoostPanel
{
    public class BoostButton : BaseGui, IBoostButton
    {
        protected readonly IApplicationServices Services;
        protected readonly BoostType type;
        /// <summary>
        /// Slot position 0 to 2 given by the panel; it is passed to the padlock callback so the tip
        /// can point at this slot.
        /// </summary>
        private readonly int index;

        /// <summary>
        /// Both delegates are assigned only in Build, which is also where the click listeners are
        /// added, so no click reaches them before they are set.
        /// </summary>
        private Action<BoostType, int> OnPadlockClicked;
        private Action<BoostType> OnBoostClicked;

        public GameObject Go
        {
            get { return go; }
        }

        public BoostButton(IApplicationServices services, BoostType type, GameObject go, int index) : base(services.AudioService)
        {
            this.Services = services;
            this.go = go;
            this.type = type;
            this.index = index;
        }

        public void Build(Action<BoostType, int> OnPadlockClicked, Action<BoostType> OnBoostClicked)
        {
            this.OnPadlockClicked += OnPadlockClicked;
            this.OnBoostClicked += OnBoostClicked;

            getTextField("PlaceholderIcon/Child/TextGratis").text = Services.TranslationService.Translate("BoostButton_Free");

            ModifyByType();
            SetBoostCount(Services.GameStateService.GameState.boosts.GetBoostCount(type));
            AddListeners();
            RefreshButton();
        }

        private void ModifyByType()
        {
            var iconGameObject = getChild("PlaceholderIcon/Child/Icon");
            iconGameObject.GetComponent<Image>().sprite = Services.SpriteFactoryService.GetBoostIcon(type);

            // The mega police icon is enlarged and gets the rays effect; the other branch resets
            // both, so neither value is kept from an earlier setup.
            if (type == BoostType.MEGAPOLICE)
            {
                iconGameObject.localScale = new Vector3(1.45f, 1.45f, 1.45f);
                getChild("Rays").gameObject.SetActive(true);
            }
            else
            {
                iconGameObject.localScale = new Vector3(1, 1, 1);
                getChild("Rays").gameObject.SetActive(false);
            }
        }

        public void SetBoostCount(int value)
        {
            // Example: a count of 3 shows "3" and hides the button; a count of 0 shows no number
            // and shows the button only if the boost is unlocked, so a locked boost at zero shows
            // neither.
            getTextField("PlaceholderIcon/Child/Counter").text = value != 0 ? value.ToString() : "";
            getChild("PlaceholderIcon/Child/Button").gameObject.SetActive(value == 0 && Services.GameStateService.GameState.boosts.IsUnlocked(type));
        }

        public void AmimateSugestion()
        {
            getChild("PlaceholderIcon").GetComponent<Animator>().SetTrigger(AnimationHashes.IDLE);
        }

        public void SetFreeState(bool isActive)
        {
            // This uses the animator on PlaceholderIcon/Child, which is separate from the one on
            // PlaceholderIcon that SetState and AmimateSugestion trigger, so the free look and the
            // selected look animate independently.
            getChild("PlaceholderIcon/Child").GetComponent<Animator>().SetTrigger(isActive ? AnimationHashes.ACTIVE : AnimationHashes.INACTIVE);
        }

        public void SetState(bool isActive)
        {
            getChild("PlaceholderIcon").GetComponent<Animator>().SetTrigger(isActive ? AnimationHashes.ACTIVE : AnimationHashes.INACTIVE);
        }

        public override void Destroy()
        {
            RemoveListeners();
        }

        private void AddListeners()
        {
            addOnClickEvent(OnClicked);
            // The lambda reads type and index at click time; the index lets the tip panel choose
            // which corner to point from.
            addOnClickEvent("Padlock", () => OnPadlockClicked(type, index));
        }

        private void OnClicked()
        {
            OnBoostClicked(type);
        }

        private void RefreshButton()
        {
            // This is set once from the unlock state during Build; nothing else in this class
            // updates it.
            go.GetComponent<Button>().interactable = Services.GameStateService.GameState.boosts.IsUnlocked(type);
        }

        public void Disable()
        {
            disableButtons();
        }

        public void Enable()
        {
            enableButtons();
        }
    }
}
