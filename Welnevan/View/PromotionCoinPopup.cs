/*
 * Runs a coin promotion popup. Build fills the texts from the promo product, its discount pack and
 * the pack's rewards, subscribes to purchase and countdown events, blocks input and shows the car
 * view blend. The buy button synchronizes first and then starts the store purchase. Closing, a
 * confirmed purchase or a sync failure each set a state and play the show-out animation. Its
 * callback, OnShowOut, hides the popup and then restores input, opens the payment confirmation, or
 * opens the connect popup, whose closing reopens this promotion.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View
{
	public class PromotionCoinPopup : BaseGui, IBaseCarPopup
	{
		public const string GUI = "PromotionPack";

		private readonly ICarServices Services;

		private readonly TextMeshProUGUI TimeLeftText;

		/// <summary>
		/// Selects what OnShowOut does next; it starts as Buy and is set by every handler that
		/// plays the show-out animation.
		/// </summary>
		private PromotionPopupState state = PromotionPopupState.Buy;

		private PromoProduct PromoProduct;

		private DiscountPack Pack;

		private List<Reward> Rewards;

		public GameObject GO => go;

		public PromotionCoinPopup(ICarServices services) : base(services.AudioService)
		{
			Services = services;
			go = services.PrefabFactoryService.Create(GUI);

			// Looked up once because OnPromoTimeChanged rewrites it on every countdown tick.
			TimeLeftText = getTextField("MainWindow/TextTime");

			AddListeners();
		}

		/// <summary>
		/// Back navigation goes through the close button's click, so it takes the same path as a
		/// tap, including the Close state and the analytics event.
		/// </summary>
		public void Back()
		{
			InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
		}

		/// <summary>
		/// Must run before any button is used, because the click handlers read PromoProduct and
		/// Pack. Each call adds one subscription per event and Destroy removes one, so each Build
		/// should be paired with a Destroy.
		/// </summary>
		public PromotionCoinPopup Build(PromoProduct promoProduct)
		{
			PromoProduct = promoProduct;
			Pack = Services.DiscountsService.GetDiscountPack(PromoProduct.discountPack);
			Rewards = Services.DiscountsService.GetPackRewards(Pack);

			Services.IapService.OnPromoBought += OnPackBought;
			Services.IapService.OnPromoNotBought += OnPackNotBought;
			Services.PromoService.GlobalPromoManager.OnPromoTimeChanged += OnPromoTimeChanged;

			// Input, the PROMO popup type and the blend stay set until OnShowOut handles the Close
			// state; the Buy and SynchroFail paths leave them set for the next popup.
			Services.InputService.Deactivate();
			Services.EventService.PopupChanged(PopupType.PROMO);

			Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

			Services.AnalyticsService.DesignEvent(1f, AnalyticsService.GaEvent.Promo.ToString(), "View", PromoProduct.gaId);

			SetupView();
			enableButtons();
			return this;
		}

		public override void Destroy()
		{
			Services.PromoService.GlobalPromoManager.OnPromoTimeChanged -= OnPromoTimeChanged;

			Services.IapService.OnPromoBought -= OnPackBought;
			Services.IapService.OnPromoNotBought -= OnPackNotBought;
		}

		private void SetupView()
		{
			getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate(PromoProduct.titleText);

			// Only the first reward's quantity is shown, so the pack must hold at least one reward
			// or the index throws.
			getTextField("MainWindow/CoinPackText").text = Services.TranslationService.Translate("CoinPromoPopup_Count",
				new Dictionary<string, object> { { "val", Rewards[0].quantity } });
			getTextField("MainWindow/RabatText").text = Services.TranslationService.Translate("CoinPromoPopup_Rabat",
				new Dictionary<string, object> { { "val", PromoProduct.discountText } });

			getTextField("MainWindow/Price").text = Services.IapService.GetLocalizedPrice(Pack);

			getTextField("MainWindow/ButtonsBuy/BuyNow/Text").text = Services.TranslationService.Translate("CoinPromoPopup_Btn");

			// Infinite promotions hide the countdown label.
			TimeLeftText.gameObject.SetActive(!PromoProduct.IsInfinite());
		}

		private void OnBuyClicked()
		{
			Services.AnalyticsService.DesignEvent(1f, AnalyticsService.GaEvent.Promo.ToString(), "Buy", PromoProduct.gaId);

			// Buttons stay disabled until the store reports the promo not bought or the popup
			// leaves, so a second buy cannot start during sync or checkout.
			disableButtons();
			Services.SynchronizeService.SynchronizeIfConnected(OnSynchronizeSuccess, OnSynchronizeFail);
		}

		private void OnSynchronizeSuccess()
		{
			Services.IapService.Buy(Pack);
		}

		private void OnSynchronizeFail()
		{
			state = PromotionPopupState.SynchroFail;
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClicked);
			addOnClickEvent("MainWindow/ButtonsBuy/BuyNow", OnBuyClicked);

			// OnShowOut is bound to the UniversalPopupShowOut animation with 0.99 here, where
			// PromotionPopup passes 0.95.
			go.AddComponent<FxComponent>().SetCallback("UniversalPopupShowOut", OnShowOut, 0.99f);
		}

		private void OnPackBought(DiscountPack pack, string transactionId)
		{
			state = PromotionPopupState.Buy;

			// The payment is recorded under the pack name and googleId joined by an underscore,
			// e.g. name Gold and id g1 give Gold_g1.
			Services.DataStoreService.PaymentInfo(transactionId, pack.name + "_" + pack.googleId, AnalyticsService.GaPaymentSource.Promo);

			Services.AnalyticsService.DesignEvent(1f, AnalyticsService.GaEvent.Promo.ToString(), "BuyConfirmed", PromoProduct.gaId);

			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void OnPackNotBought(DiscountPack obj)
		{
			// A failed purchase only re-enables the buttons; the popup stays open for another try.
			enableButtons();
		}

		private void OnCloseClicked()
		{
			state = PromotionPopupState.Close;

			Services.AnalyticsService.DesignEvent(1f, AnalyticsService.GaEvent.Promo.ToString(), "Close", PromoProduct.gaId);

			disableButtons();
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void OnShowOut(GameObject obj)
		{
			Services.PopupService.Hide(this);
			if (state == PromotionPopupState.Close)
			{
				Services.EventService.PopupChanged(PopupType.NONE);
				Services.ViewService.CarView.HideBlend();
				Services.InputService.Activate();
				return;
			}

			// Buy and SynchroFail leave input off and the blend shown, because another popup takes
			// over.
			if (state == PromotionPopupState.Buy)
			{
				Services.PopupService.ShowPaymentsConfirm(null);
			}
			else if (state == PromotionPopupState.SynchroFail)
			{
				Services.PopupService.ShowConnect(ConnectPopupState.DEFAULT, OnConnectClosed);
			}
		}

		private void OnConnectClosed()
		{
			// Retry path after a sync failure: the same product is shown again once the connect
			// popup closes.
			Services.PopupService.ShowPromotion(PromoProduct);
		}

		private enum PromotionPopupState
		{
			Buy,
			Close,
			SynchroFail
		}

		private void OnPromoTimeChanged(long value)
		{
			// value is the milliseconds left; e.g. 90000 becomes a TimeSpan of 1 minute 30 seconds
			// before HumanizeBig formats it.
			TimeLeftText.text = global::System.TimeSpan.FromMilliseconds(value).HumanizeBig();
		}
	}
}
