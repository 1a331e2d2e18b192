/*
 * Offers to buy or extend a megaboost for coins. Build stores the megaboost and close callback,
 * resets the state, blocks input, dims the view, and shows the cost and the mega variant of the
 * boost icon. It also reports "Show" and notifies MegaBoostService that the offer was shown. The
 * buy button either buys at once or marks the state as NoCoins, and both then play the show-out
 * animation. OnShowOut either sends the player to the payments popup, which reopens this offer
 * afterwards, or restores the view and calls onClose.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.FunnelService;
using Welnevan.Controller.Services.FunnelService.Funnels;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View
{
    public class MegaboostBuyPopup : BaseGui, IBaseCarPopup
    {
        public const string GUI = "MegaBoostScreenBuy";
        private readonly ICarServices Services;
        private Action onClose;
        private Megaboost megaboost;
        /// <summary>
        /// Close is the normal exit. NoCoins makes OnShowOut redirect to payments instead of
        /// finishing.
        /// </summary>
        private MegabostBuyPopupState state;

        public GameObject GO => go;

        public MegaboostBuyPopup(ICarServices services) : base(services.AudioService)
        {
            this.Services = services;
            go = services.PrefabFactoryService.Create(GUI);
            AddListeners();
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public MegaboostBuyPopup Build(Action onClose, Megaboost megaboost)
        {
            this.onClose = onClose;
            this.megaboost = megaboost;
            // Reset on every Build, so an offer reopened after the payments popup starts again in
            // the Close state.
            state = MegabostBuyPopupState.Close;
            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.MEGABOOST);
            Services.ViewService.CarView.ShowBlend(0.4f);
            SetTexts(megaboost);
            // BoostUtils.Mega maps the offered boost type to its mega form, and that form picks
            // the icon.
            getPlaceholder("MainWindow/Icon").sprite = Services.SpriteFactoryService.GetBoostIcon(BoostUtils.Mega(megaboost.boostType));
            Services.AnalyticsService.DesignEvent("MegaBoostBuyWindow_", megaboost.boostType, "Show");
            Services.MegaBoostService.OnProposeShowed();

            enableButtons();
            return this;
        }

        public override void Destroy() { }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonBuy", OnClick);
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClick);
            // Uses GetComponent with no fallback, so the prefab must already carry an FxComponent.
            // The callback is registered for "MegaBoostScreenShowBuyOut".
            go.GetComponent<FxComponent>().SetCallback("MegaBoostScreenShowBuyOut", OnShowOut, 0.99f);
        }

        private void SetTexts(Megaboost megaboost)
        {
            ((TMPro.TMP_Text) getTextField("MainWindow/Ribbon/Level")).text =
                Services.TranslationService.Translate("MegaboostPopupBuy_title");
            ((TMPro.TMP_Text) getTextField("MainWindow/Description")).text =
                Services.TranslationService.Translate("MegaboostPopupBuy_description");
            ((TMPro.TMP_Text) getTextField("MainWindow/ButtonBuy/Content/Text")).text =
                Services.TranslationService.Translate("MegaboostPopupBuy_button");
            ((TMPro.TMP_Text) getTextField("MainWindow/ButtonBuy/Content/Counter")).text =
                megaboost.extensionCost.ToString();
        }

        private void OnClick()
        {
            // Example: with extensionCost 50 and 30 coins, HasCoins fails, nothing is bought and
            // the state becomes NoCoins. With 60 coins the boost is bought and the state stays
            // Close.
            if (Services.GameStateService.HasCoins(megaboost.extensionCost))
            {
                Services.AnalyticsService.DesignEvent("MegaBoostBuyWindow_", megaboost.boostType, "Buy");
                Services.MegaBoostService.Buy(megaboost);
            }
            else
            {
                state = MegabostBuyPopupState.NoCoins;
            }

            // The popup closes in both branches. The coin check only decides what OnShowOut does
            // next.
            OnCloseClick();
        }

        private void OnCloseClick()
        {
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.PopupService.Hide(this);
            
            // "Close" is reported on every exit, including right after a purchase.
            Services.AnalyticsService.DesignEvent("MegaBoostBuyWindow_", megaboost.boostType, "Close");
            if (state == MegabostBuyPopupState.NoCoins)
            {
                // The blend, input and popup type are left as they are here, because the payments
                // popup follows. Both the success and failure callbacks reopen this offer.
                Services.PopupService.ShowPayments(AnalyticsService.GaPaymentSource.MegaboostProlong, ShowThisPopup, ShowThisPopup);
            }
            else
            {
                Services.EventService.PopupChanged(PopupType.NONE);
                Services.ViewService.CarView.HideBlend();
                Services.InputService.Activate();
                onClose?.Invoke();
            }
        }

        /// <summary>
        /// Reopens the offer through PopupService with the same megaboost and the original close
        /// callback, so onClose still reaches the first caller.
        /// </summary>
        private void ShowThisPopup()
        {
            Services.PopupService.ShowMegaboostBuy(megaboost, onClose);
        }

        private enum MegabostBuyPopupState
        {
            Close, NoCoins
        }
    }
}
