/*
 * Shows a free-boost icon in the left icon container. It either counts down while that boost is
 * running or offers a prolongation during an event. Show evaluates the current contest once, then
 * subscribes to the manager's change event and to the active manager's time, added and ended
 * events; Hide deactivates the icon and unsubscribes all four. Every change goes through
 * OnChanged, which falls back to the service's standalone free boost when the contest has none,
 * and SetupView then picks the active, prolong or hidden view. The pooled object is fetched once
 * and kept, and boostType is reset to NONE whenever the icon hides.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using System;
using TMPro;
using UnityEngine.UI;

namespace Welnevan.View.Elements
{
    public class FreeBoostIcon : BaseGui, ICarViewElement
    {
        private readonly ICarServices Services;

        private TextMeshProUGUI timeText;
        private BoostType boostType;
        private bool isFreeBoostActive;
        private FreeBoost freeBoost;

        public string Name
        {
            get { return "FreeBoostIcon"; }
        }

        public FreeBoostIcon(ICarServices services) : base(services.AudioService)
        {
            Services = services;
        }

        public void Show()
        {
            // State is evaluated before subscribing, so the icon matches the current contest at
            // once instead of waiting for the next event.
            OnChanged(Services.FreeBoostService.Manager.Contest);
            Services.FreeBoostService.Manager.OnChanged += OnChanged;
            Services.FreeBoostService.ActiveManager.OnTimeChanged += OnTimeChanged;
            Services.FreeBoostService.ActiveManager.OnAdded += OnActiveChanged;
            Services.FreeBoostService.ActiveManager.OnEnded += OnActiveChanged;
        }

        public void Hide()
        {
            if(go != null)
            {
                SetActive(false);
            }
            Services.FreeBoostService.ActiveManager.OnTimeChanged -= OnTimeChanged;
            Services.FreeBoostService.Manager.OnChanged -= OnChanged;
            Services.FreeBoostService.ActiveManager.OnAdded -= OnActiveChanged;
            Services.FreeBoostService.ActiveManager.OnEnded -= OnActiveChanged;
        }

        /// <summary>
        /// The added and ended events ignore their type argument and rerun the full evaluation
        /// against the current contest.
        /// </summary>
        private void OnActiveChanged(BoostType type) => OnChanged(Services.FreeBoostService.Manager.Contest);

        private void OnChanged(FreeBoost boost)
        {
            freeBoost = boost;
            // isEventActive records whether the boost came from the contest. A fallback boost from
            // GetFreeBoost counts as not an event, which blocks the prolong view in SetupView.
            bool isEventActive = freeBoost != null;
            if(!isEventActive)
            {
                freeBoost = Services.FreeBoostService.GetFreeBoost();
                if(freeBoost == null)
                {
                    if(go != null)
                    {
                        SetActive(false);
                    }
                    return;
                }
            }
            SetupView(isEventActive);
        }

        private void SetupView(bool isEventActive)
        {
            FreeBoostProgress progress = Services.GameStateService.GameState.freeBoostProgress;
            isFreeBoostActive = Services.FreeBoostService.ActiveManager.IsActive(freeBoost.boostType); 
            boostType = freeBoost.boostType;
            // The order of checks matters. A running boost always gets the timer view. Otherwise
            // the prolong view appears only for a contest boost whose progress state is NONE,
            // Prolong or ProlongShown, and any other case hides an existing icon.
            if(isFreeBoostActive)
            {
                SetupActive();
            }
            else if((progress.state == FreeBoostState.NONE || progress.state == FreeBoostState.Prolong
                || progress.state == FreeBoostState.ProlongShown) && isEventActive)
            {
                SetupProlong();
            }
            else if(go != null)
            {
                SetActive(false);
            }
        }

        private void SetupActive()
        {
            Setup();
            // The active and prolong views differ only in whether the timer image is visible.
            getChild("TimeImg").gameObject.SetActive(true);
            getPlaceholder("IconDailySpin/IconDailySpin/Button").sprite = Services.SpriteFactoryService.GetBoostIcon(boostType);
            SetActive(true);
        }

        private void SetupProlong()
        {
            Setup();
            getChild("TimeImg").gameObject.SetActive(false);
            getPlaceholder("IconDailySpin/IconDailySpin/Button").sprite = Services.SpriteFactoryService.GetBoostIcon(boostType);
            SetActive(true);
        }

        private void Setup()
        {
            if(go == null)
            {
                // The object is fetched from the pool only once, so the click listener and title
                // text are registered a single time however often Setup runs.
                go = Services.PoolService.GetObject("IconFreeBoosts");
                go.transform.SetParent(Services.CarView.LeftIconContainer, false);
                timeText = getTextField("TimeImg/Time");
                addOnClickEvent("IconDailySpin/IconDailySpin/Button", OnClick);
                getTextField("IconDailySpin/DailySpin_Text").text = Services.TranslationService.Translate("FreeBoostIcon_Title");
            }
        }

        private void OnClick()
        {
            // The click is routed by the state captured at the last SetupView. A running boost
            // opens its intro popup; otherwise the buy popup opens for the current freeBoost.
            if(isFreeBoostActive)
            {
                Services.PopupService.ShowFreeBoostIntro(boostType);
            }
            else
            {
                Services.PopupService.ShowFreeBoostBuy(null, freeBoost);
            }
        }

        private void OnTimeChanged(BoostType type, long value)
        {
            // Ticks for other boost types are dropped, as are ticks after a hide has reset
            // boostType to NONE. For example, a value of 90000 ms becomes a 90-second TimeSpan
            // before HumanizeBig formats it.
            if(go != null && boostType == type)
            {
                timeText.text = TimeSpanExtension.HumanizeBig(TimeSpan.FromMilliseconds(value));
            }
        }

        private void SetActive(bool value)
        {
            if(!value)
            {
                // Clearing boostType on hide is what makes OnTimeChanged ignore later timer ticks.
                boostType = BoostType.NONE;
            }
            go.SetActive(value);
            // The left container is rebuilt so neighbouring icons reflow after the visibility
            // change.
            Services.CarView.RebuildLeftContainerLayout();
        }
    }
}
