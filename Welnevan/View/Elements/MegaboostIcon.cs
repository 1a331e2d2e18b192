/*
 * Shows a megaboost icon with a countdown in the left icon container, and only while a megaboost
 * is running. Show evaluates the current contest, then subscribes to manager changes and to the
 * active manager's time, added and ended events; Hide deactivates the icon and unsubscribes all
 * four. OnChanged falls back to the service's standalone megaboost when the contest has none, and
 * hides the icon if neither exists. The pooled object is fetched once and then reused.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using System;
using TMPro;

namespace Welnevan.View.Elements
{
    public class MegaboostIcon : BaseGui, ICarViewElement
    {
        private readonly ICarServices Services;

        private TextMeshProUGUI timeText;
        private bool isMegaboostActive;
        private BoostType boostType;
        private Megaboost megaboost;

        public string Name
        {
            get { return "MegaBoostIcon"; }
        }

        public MegaboostIcon(ICarServices services) : base(services.AudioService)
        {
            Services = services;
        }

        public void Show()
        {
            // State is evaluated before subscribing, so the icon reflects the current contest
            // straight away.
            OnChanged(Services.MegaBoostService.Manager.Contest);
            Services.MegaBoostService.Manager.OnChanged += OnChanged;
            Services.MegaBoostService.ActiveManager.OnTimeChanged += OnTimeChanged;
            Services.MegaBoostService.ActiveManager.OnAdded += OnActiveChanged;
            Services.MegaBoostService.ActiveManager.OnEnded += OnActiveChanged;
        }

        /// <summary>
        /// The type argument is ignored; any added or ended boost reruns the full evaluation.
        /// </summary>
        private void OnActiveChanged(BoostType type) => OnChanged(Services.MegaBoostService.Manager.Contest);

        public void Hide()
        {
            if(go != null)
            {
                SetActive(false);
            }
            Services.MegaBoostService.Manager.OnChanged -= OnChanged;
            Services.MegaBoostService.ActiveManager.OnTimeChanged -= OnTimeChanged;
            Services.MegaBoostService.ActiveManager.OnAdded -= OnActiveChanged;
            Services.MegaBoostService.ActiveManager.OnEnded -= OnActiveChanged;
        }

        private void OnChanged(Megaboost boost)
        {
            megaboost = boost;
            bool isEventActive = megaboost != null;
            if(!isEventActive)
            {
                // When the contest has no megaboost, the service's own megaboost is used. If that
                // is also null, the icon is hidden and no view is set up.
                megaboost = Services.MegaBoostService.GetMegaboost();
                if(megaboost == null)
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
            isMegaboostActive = Services.MegaBoostService.ActiveManager.IsActive(megaboost.boostType); 
            boostType = megaboost.boostType;
            // Unlike FreeBoostIcon there is no prolong view. A megaboost that is not running only
            // hides an existing icon.
            if(isMegaboostActive)
            {
                Setup();
            }
            else if(go != null)
            {
                SetActive(false);
            }
        }

        private void Setup()
        {
            if (go == null)
            {
                go = Services.PoolService.GetObject(PrefabUtils.MEGABOOST_ICON);
                go.transform.SetParent(Services.CarView.LeftIconContainer, false);
                timeText = getTextField("TimeImg/Time");
                addOnClickEvent("IconDailySpin/IconDailySpin/Button", OnClicked);
                getTextField("IconDailySpin/DailySpin_Text").text = Services.TranslationService.Translate("MegaboostPopupIcon_title");
            }
            // The timer image and activation are applied on every Setup call, including reuse
            // after a hide, while creation happens once.
            getChild("TimeImg").gameObject.SetActive(true);
            SetActive(true);
        }

        private void OnTimeChanged(BoostType type, long value)
        {
            if(go != null)
            {
                // No type filter is applied, so every tick from the active manager updates the
                // text while go exists. For example, 3600000 ms becomes a one-hour TimeSpan before
                // HumanizeBig formats it.
                timeText.text = TimeSpanExtension.HumanizeBig(TimeSpan.FromMilliseconds(value));
            }
        }

        private void OnClicked()
        {
            // boostType is the value captured at the last SetupView.
            Services.PopupService.ShowMegaboostIntro(boostType);
        }

        private void SetActive(bool value)
        {
            go.SetActive(value);
            Services.CarView.RebuildLeftContainerLayout();
        }
    }
}
