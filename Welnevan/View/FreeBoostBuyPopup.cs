/*
 * Offers to extend a free boost for coins. When the player is short of coins, it sends them to the
 * payments popup and then shows the offer again. Build stores the boost and the close callback,
 * resets the state, tells FreeBoostService the offer was shown, and fills the icon, texts and
 * price. Both buttons end in the show-out animation. OnShowOut hides the popup and, depending on
 * the state, either opens payments or restores popup type, dim and input and runs the callback.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using System;
using UnityEngine;

namespace Welnevan.View
{
    public class FreeBoostBuyPopup : BaseGui, IBaseCarPopup
    {
        public const string GUI = "BuyBonusBoost";

        private readonly ICarServices Services;
        public GameObject GO => go;
        private Action onClose;

        private FreeBoost freeBoost; 

        private enum FreeBoostBuyPopupState
        {
            Close,
            NoCoins
        }

        /// <summary>
        /// Each Build resets this to Close. It becomes NoCoins only when a buy is attempted without
        /// enough coins.
        /// </summary>
        private FreeBoostBuyPopupState state;

        public FreeBoostBuyPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            this.go = services.PrefabFactoryService.Create(GUI);
            AddListeners();
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public FreeBoostBuyPopup Build(Action onClose, FreeBoost freeBoost)
        {
            this.onClose = onClose;
            this.freeBoost = freeBoost;
            state = FreeBoostBuyPopupState.Close;
            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.FREE_BOOST);
            Services.ViewService.CarView.ShowBlend(0.4f);

            Services.FreeBoostService.OnProlongShown();
            SetTexts(freeBoost);
            getPlaceholder("MainWindow/Icon").sprite = Services.SpriteFactoryService.GetBoostIcon(freeBoost.boostType);

            Services.AnalyticsService.DesignEvent("FreeBoostProlongWindow_", freeBoost.boostType, "Show");
            enableButtons();
            return this;
        }

        public override void Destroy()
        {

        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonBuy", OnClick);
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClick);

            // The prefab must already carry an FxComponent, since none is added here.
            go.GetComponent<FxComponent>().SetCallback("BuyBonusBoostShowOut", OnShowOut, 0.99f);
        }

        private void SetTexts(FreeBoost freeBoost)
        {
            getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("FreeBoostBuy_Title");
            getTextField("MainWindow/Description").text = Services.TranslationService.Translate("FreeBoostBuy_Description");
            getTextField("MainWindow/ButtonBuy/Content/Text").text = Services.TranslationService.Translate("FreeBoostBuy_Btn");
            getTextField("MainWindow/ButtonBuy/Content/Counter").text = freeBoost.prolongCost.ToString();
        }

        private void OnClick()
        {
            // Example: with prolongCost 50 and 30 coins the check fails, state becomes NoCoins,
            // and no purchase or buy event happens. Either way the popup then closes.
            if(Services.GameStateService.HasCoins(freeBoost.prolongCost))
            {
                Services.AnalyticsService.DesignEvent("FreeBoostProlongWindow_", freeBoost.boostType, "Buy");
                Services.FreeBoostService.Buy(freeBoost);
            }
            else
            {                
                state = FreeBoostBuyPopupState.NoCoins;
            }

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
            // The close event is logged on every show-out, including after a purchase.
            Services.AnalyticsService.DesignEvent("FreeBoostProlongWindow_", freeBoost.boostType, "Close");

            if (state == FreeBoostBuyPopupState.NoCoins)
            {
                // Both payment callbacks rebuild the offer with the same onClose and boost. So
                // onClose is held back until the offer closes in a state other than NoCoins, and
                // dim and blocked input are not restored on this path.
                Services.PopupService.ShowPayments(GaPaymentSource.FreeBoostProlong, ShowThisPopup, ShowThisPopup);
            }
            else
            {
                Services.EventService.PopupChanged(PopupType.NONE);
                Services.ViewService.CarView.HideBlend();
                Services.InputService.Activate();
                onClose?.Invoke();
            }
        }

        private void ShowThisPopup()
        {
            Services.PopupService.ShowFreeBoostBuy(onClose, freeBoost);
        }
    }
}
