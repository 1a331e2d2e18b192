/*
 * Shows the paid fuel-refill window with an optional promo banner, and turns the way it was
 * dismissed into the next step of the purchase flow. The constructor builds the prefab and wires
 * its buttons once. Build must run before each showing: it stores the success and failure
 * callbacks, resets closeState, subscribes to the refill timer and purchase events, and fills the
 * texts. Every exit sets closeState and calls Hide, whose show-out animation later runs OnShowOut.
 * OnShowOut then reads closeState to choose between the failure callback, payment confirmation,
 * the coin refill, the payments shop or the connect popup.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Welnevan.View 
{
	public class BuyFuelPopup : BaseGui, IBaseCarPopup
	{
		private readonly ICarServices Services;

		public static string GUI = "BuyFuelScreen";
		private readonly TextMeshProUGUI fuelTimeText;

        public GameObject GO { get { return go; } }
        public IPromoBanner Banner;
        /// <summary>
        /// Records why the window is closing. It is set just before Hide, read once in OnShowOut
        /// after the animation ends, and reset to None by Build.
        /// </summary>
        private NoFuelPopupState closeState;
        private Action OnSuccess;
        private Action OnFail;
        /// <summary>
        /// Filled by OnPromoBought and passed to the payment record in OnShowOut, so these hold
        /// only the last promo purchase.
        /// </summary>
        private string transactionId;
        private string packName;
        
		public BuyFuelPopup (ICarServices services) : base(services.AudioService)
		{
			Services = services;
			go = Services.PrefabFactoryService.Create (GUI);
            Banner = new PromoBanner(this.Services);
            // Cached once because TimeChanged rewrites this label on every refill tick.
            fuelTimeText = getTextField("MainWindow/Goal/Timer");
			AddGuiListeners ();
        }

		public void Back()
        {
			InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
		}

        /// <summary>
        /// Called before each showing. The event subscriptions made here are undone by Destroy
        /// through ClearListeners, so the two calls pair up.
        /// </summary>
        public BuyFuelPopup Build(Action onSuccess, Action onFail)
        {
            OnSuccess = onSuccess;
            OnFail = onFail;
            closeState = NoFuelPopupState.None;
            AddListeners();
            AttachPromo();
            Services.AnalyticsService.DesignEvent("NoFuelWindow");
            Services.EventService.PopupChanged(PopupType.FUEL);
			Services.ViewService.CarView.ShowBlend(0.4f, 0, 0, 0);
			Services.InputService.Deactivate ();
			go.GetComponent<FxComponent>().SetTriggerOnEnabled(AnimationHashes.SHOW_IN_CENTER);
			SetText ();
			enableButtons ();
            return this;
		}

        /// <summary>
        /// The banner is built only when a global promo exists, is flagged for the price list, and
        /// its discount pack grants at least one FUEL reward; otherwise it stays unbuilt.
        /// </summary>
        private void AttachPromo()
        {
            var promo = Services.PromoService.GlobalPromoManager.PromoProduct;
            if (promo == null || !promo.showInPriceList)
                return;

            var packData = Services.DiscountsService.GetDiscountPack(promo.discountPack);
            var rewards = Services.DiscountsService.GetPackRewards(packData);
            var rewardItem = rewards.Find(reward => reward.Type == RewardType.FUEL);
            if (rewardItem == null) return;
            Banner.Build(promo, OnPromoBuyClick);
        }
        
        private void OnPromoBuyClick(DiscountPack pack)
        {
            disableButtons();
            Services.AnalyticsService.DesignEvent("Buy", "Fuel", pack.name);
            // The store purchase starts only after a successful sync, and its outcome comes back
            // through the IapService events subscribed in AddListeners. A failed sync closes the
            // window with SynchroFail, which OnShowOut sends to the connect popup.
            Services.SynchronizeService.SynchronizeIfConnected(() => { Services.IapService.Buy(pack); }, OnSynchronizeFail);
        }

        private void OnSynchronizeFail()
        {
            closeState = NoFuelPopupState.SynchroFail;
            Hide();
        }

        private void AddListeners()
        {
			Services.Fuel.Refiller.OnTimeChanged += TimeChanged;
            Services.IapService.OnPromoBought += OnPromoBought;
            Services.IapService.OnPromoNotBought += OnPromoNotBought;
        }

        public override void Destroy()
        {
            ClearListeners();
            Banner.Destroy();
        }

        private void ClearListeners()
        {
			Services.Fuel.Refiller.OnTimeChanged -= TimeChanged;
            Services.IapService.OnPromoBought -= OnPromoBought;
            Services.IapService.OnPromoNotBought -= OnPromoNotBought;
        }

        private void OnPromoBought(DiscountPack pack, string id)
        {
            closeState = NoFuelPopupState.BuyPromo;
            transactionId = id;
			// Example: a pack named starter with googleId p1 is recorded as starter_p1.
			packName = pack.name + "_" + pack.googleId;
            Hide();
        }

        private void OnPromoNotBought(DiscountPack obj)
        {
            enableButtons();
        }

        /// <summary>
        /// Overridden so the promo banner's buttons lock and unlock together with the window's own.
        /// </summary>
        protected override void disableButtons()
        {
            base.disableButtons();
            Banner.DisableButtons();
        }

        protected override void enableButtons()
        {
            base.enableButtons();
            Banner.EnableButtons();
        }

        private void SetText()
        {
			getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("NoFuelPopup_Title");
			getTextField("MainWindow/ButtonOkAnim/ButtonOk/Text").text = Services.TranslationService.Translate("NoFuelPopup_ButtonBuy");
			getTextField("MainWindow/Goal/Text").text = Services.TranslationService.Translate("NoFuelPopup_Description");
			// Cost and refill amount are read from the settings parameters each time the texts are
			// set.
			getTextField ("MainWindow/ButtonOkAnim/ButtonOk/Text/Cost").text = Services.SettingsService.GetParameters().refillFuelCost.ToString();
			getTextField ("MainWindow/Refill/Policeman/CountEnergy").text = "+" + Services.SettingsService.GetParameters().refillFuel;
		}
		
		private void AddGuiListeners ()
		{
			addOnClickEvent ("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);
			addOnClickEvent ("MainWindow/ButtonOkAnim/ButtonOk", OnBuyClicked);
			// This show-out callback is the single place where the window's outcome is acted on.
			go.AddComponent<FxComponent> ().SetCallback ("FinishLevelComplitedScreenShowOut", OnShowOut, 0.95f);
		}

        private void OnCloseClicked ()
        {
            closeState = NoFuelPopupState.Close;
            Hide();
        }

		private void OnBuyClicked()
		{
		    // Affordability is judged at click time. Buy is chosen if a refill is possible now;
		    // otherwise NoMoney, which leads to the payments shop.
		    closeState = Services.Fuel.CanRefill() ? NoFuelPopupState.Buy : NoFuelPopupState.NoMoney;
			Hide ();
		}

        private void OnShowOut (GameObject obj)
        {
			// The window is removed first, then each branch opens a follow-up popup or invokes a
			// callback. SynchroFail and None have no branch of their own and fall through to the
			// connect popup; closing it reopens the no-fuel popup via ShowNoFuel.
			Services.PopupService.Hide (this);
            if (closeState == NoFuelPopupState.Close)
            {
                OnFail();
                return;
            }

            if (closeState == NoFuelPopupState.BuyPromo)
            {
                Services.DataStoreService.PaymentInfo(transactionId, packName, GaPaymentSource.NoFuel);
                Services.PopupService.ShowPaymentsConfirm(OnSuccess);
                return;
            }

            if (closeState == NoFuelPopupState.Buy)
            {
                Services.AnalyticsService.DesignEvent(GaEvent.NoFueleWindowAction.ToString(), "Buy");
				OnBuy();
				return;
            }
			if (closeState == NoFuelPopupState.NoMoney)
			{
				OnNoMoney();
				return;
			}

			Services.PopupService.ShowConnect(ConnectPopupState.DEFAULT, ShowNoFuel);
		}

        /// <summary>
        /// Checks again at show-out time. Fuel already present succeeds at once. An affordable
        /// refill is logged as a coin sink of refillFuelCost and confirmed through ShowFuelConfirm.
        /// Otherwise the payments shop opens.
        /// </summary>
        private void OnBuy()
        {
			if (Services.Fuel.HasFuel())
            {
				if (OnSuccess != null)
					OnSuccess();
				return;
            }

            if (Services.Fuel.CanRefill())
            {
				Services.DataStoreService.ActionHelper.Window("noFuel", "buy");
				Services.AnalyticsService.DesignEvent(GaEvent.CoinsSink.ToString(), "FuelRefill", 1, Services.SettingsService.GetParameters().refillFuelCost);
                Services.AnalyticsService.DesignEvent("NoFuelWindow", "BuyFuel");
				Services.PopupService.ShowFuelConfirm(OnSuccess);
				return;
            }

			OnNoMoney();
		}

		private void OnNoMoney()
		{
			// After a purchase the shop calls OnBuy again, so a coin top-up loops back into the
			// refill attempt; without a purchase OnNoBuy runs.
			Services.PopupService.ShowPayments (GaPaymentSource.NoFuel, OnBuy, OnNoBuy);
		}

		/// <summary>
		/// Succeeds if fuel appeared in the meantime; otherwise falls back to the no-fuel popup.
		/// </summary>
		private void OnNoBuy()
        {
			if (Services.Fuel.HasFuel())
            {
                if (OnSuccess != null)
                    OnSuccess();
                return;
            }

            ShowNoFuel();
        }

        private void ShowNoFuel()
        {
            Services.PopupService.ShowNoFuel(OnSuccess, OnFail);
        }
        
        private void TimeChanged(long value)
		{
			// The refill timer reports milliseconds, which are converted to a TimeSpan before
			// formatting.
			fuelTimeText.text = TimeSpan.FromMilliseconds(value).HumanizeBig();
        }

		private enum NoFuelPopupState
        {
            None,
            Close,
            BuyPromo,
            SynchroFail,
            Buy,
			NoMoney
		}


        /// <summary>
        /// Buttons are locked as the animation starts, so no further click can overwrite closeState
        /// before OnShowOut reads it.
        /// </summary>
        private void Hide()
        {
            Banner.Hide();
			go.GetComponent<Animator> ().SetTrigger (AnimationHashes.SHOW_OUT);
            disableButtons();
        }
    }
}
