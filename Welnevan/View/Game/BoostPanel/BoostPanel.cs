/*
 * Builds the three boost slots of the game screen from the configured boost list and routes their
 * events. Count changes from the game state update a slot's counter, a boost-choice event
 * highlights the chosen slot, and padlock clicks open the shared tip panel. Boost clicks go to the
 * event service for boosts marked free and to the boost service otherwise. Slots are keyed by
 * boost type after CheckIfMega maps it to its mega form, and lookups map it the same way. Destroy
 * unsubscribes from both services and tears down the tip and every slot.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View.Game.BoostPanel
{
    public class BoostPanel : BaseGui, IBoostPanel, Destroyable
    {
        public IBoostTipPanel Tip { get; set; }
        private readonly IApplicationServices Services;

        /// <summary>
        /// Keys are the types as mapped by CheckIfMega when the slot was added; if a type later
        /// maps to a different form, it is not found.
        /// </summary>
        public readonly Dictionary<BoostType, IBoostButton> BoostsButtons = new Dictionary<BoostType, IBoostButton>();
        /// <summary>
        /// Types currently flagged free through SetFreeState; membership decides which service a
        /// click is sent to.
        /// </summary>
        public readonly HashSet<BoostType> FreeBoosts = new HashSet<BoostType>();
        /// <summary>
        /// Child object names for slots 0, 1 and 2; SetBoosts fills exactly these three.
        /// </summary>
        private readonly string[] buttons = {"ButtonA", "ButtonB", "ButtonC"};

        public BoostPanel(GameObject gameObject, IApplicationServices services) : base(services.AudioService)
        {
            go = gameObject;
            this.Services = services;
            Tip = new BoostTipPanel(Services);
            SetBoosts();
            // Slots start with their buttons disabled until Enable is called.
            Disable();

            Services.GameStateService.OnBoostChanged += OnBoostCountChanged;
            Services.EventService.AddListener<BoostChoiceEvent>(OnBoostChoice);
        }

        public void Hide()
        {
            go.SetActive(false);
        }

        public void Disable()
        {
            foreach (var boosts in BoostsButtons)
                boosts.Value.Disable();
        }

        public void Enable()
        {
            foreach (var boosts in BoostsButtons)
                boosts.Value.Enable();
        }

        public void ChangeLayer(BoostType boostType, LayerType layer)
        {
            boostType = CheckIfMega(boostType);
            // The indexer throws KeyNotFoundException if the mapped type has no slot, unlike the
            // guarded lookups further down.
            Services.LayerService.SetLayer(BoostsButtons[boostType].Go.GetComponent<Canvas>(), layer);
        }

        public Vector2 GetPosition(BoostType boostType)
        {
            boostType = CheckIfMega(boostType);

            Transform transform = BoostsButtons[boostType].Go.transform;
            return transform.position;
        }

        private void SetBoosts()
        {
            // A copy is sorted, so the order of the settings service's own data is left alone.
            // Example: boosts at positions 2, 0 and 1 are sorted to 0, 1, 2 and fill ButtonA,
            // ButtonB and ButtonC. Fewer than three boosts makes the loop throw
            // ArgumentOutOfRangeException.
            var boostList = new List<Boost>(Services.SettingsService.GetBoosts());
            boostList.Sort(delegate(Boost b1, Boost b2) { return b1.position.CompareTo(b2.position); });

            for (int i = 0; i < 3; i++)
                AddButton(boostList[i].Type, i);
        }

        private void AddButton(BoostType type, int i)
        {
            type = CheckIfMega(type);

            var button = new BoostButton(Services, type, getChild(buttons[i]).gameObject, i);
            // Dictionary.Add throws if two of the three boosts map to the same key.
            BoostsButtons.Add(type, button);
            button.Build(OnBoostPadlockClicked, OnBoostClicked);
        }

        private BoostType CheckIfMega(BoostType type)
        {
            // Example: if the mega manager reports a type active, BoostUtils.Mega gives its mega
            // form, and that form is the key used for the slot.
            if (Services.MegaBoostService.ActiveManager.IsActive(type))
            {
                type = BoostUtils.Mega(type);
            }

            return type;
        }

        private void OnBoostCountChanged(BoostType type, int value)
        {
            type = CheckIfMega(type);

            // Counts for boosts that have no slot are ignored.
            if (BoostsButtons.ContainsKey(type))
                BoostsButtons[type].SetBoostCount(value);
        }

        public override void Destroy()
        {
            go.SetActive(true);
            RemoveListeners();

            Tip.Destroy();

            Services.GameStateService.OnBoostChanged -= OnBoostCountChanged;
            Services.EventService.RemoveListener<BoostChoiceEvent>(OnBoostChoice);

            foreach (var boost in BoostsButtons)
                boost.Value.Destroy();
        }

        public void IndicateBoost(BoostType type)
        {
            // Unlike ChangeLayer and GetPosition, this method and SetFreeState do not map through
            // CheckIfMega, so callers must pass the key as stored.
            if (BoostsButtons.ContainsKey(type))
                BoostsButtons[type].AmimateSugestion();
        }

        public void SetFreeState(BoostType type, bool isFree)
        {
            if (BoostsButtons.ContainsKey(type))
                BoostsButtons[type].SetFreeState(isFree);

            // The set is updated whether or not a slot exists for the type.
            if (isFree) FreeBoosts.Add(type);
            else FreeBoosts.Remove(type);
        }

        private void OnBoostChoice(BoostChoiceEvent e)
        {
            foreach (var boost in BoostsButtons)
            {
                // Only the slot whose key matches gets the active trigger and every other slot
                // gets the inactive one; a type with no slot deactivates all of them.
                boost.Value.SetState(e.type == boost.Key);
            }
        }

        private void OnBoostPadlockClicked(BoostType type, int place)
        {
            Tip.Clicked(type, place);
        }

        private void OnBoostClicked(BoostType type)
        {
            // Clicks are dropped while the game model has interaction disabled; otherwise the tip
            // is closed before the click is routed.
            if (Services.GameService.Model.InteractivityController.IsInteractionEnabled())
            {
                Tip.Hide();

                if (FreeBoosts.Contains(type))
                {
                    Services.EventService.BoostClicked(type);
                }
                else
                {
                    Services.BoostService.BoostClicked(type);
                }
            }
        }
    }
}
