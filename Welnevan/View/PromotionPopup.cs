/*
 * Base for promotion pack popups that list each pack reward as a slot inside one container. A
 * subclass supplies the prefab name and CreateSlot, then calls Build, which fills the texts,
 * subscribes to purchase and countdown events, blocks input, and creates one slot per reward in
 * reward order. Buying synchronizes first and then starts the store purchase. Closing, a confirmed
 * purchase or a sync failure set a state and play the show-out animation, after which OnShowOut
 * hides the popup and then restores input, opens the payment confirmation or opens the connect
 * popup. Destroy returns the slots to the pool and unsubscribes.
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
	public abstract class PromotionPopup : BaseGui, IBaseCarPopup
	{
		/// <summary>
		/// Protected so subclasses can pass it to the slots they create.
		/// </summary>
		protected readonly ICarServices Services;

		private readonly Transform Container;
		private readonly TextMeshProUGUI TimeLeftText;

		private PromotionPopupState state = PromotionPopupState.Buy;

		private PromoProduct PromoProduct;

		private DiscountPack Pack;

		public GameObject GO => go;

		/// <summary>
		/// Holds every slot made by Build; Destroy empties it after returning each slot's object to
		/// the pool.
		/// </summary>
		public readonly List<PromotionSlot> Slots = new List<PromotionSlot>();

		/// <summary>
		/// The prefab must contain MainWindow/MainWindow/Container and MainWindow/TextTime, which
		/// are looked up once here.
		/// </summary>
		protected PromotionPopup(ICarServices services, string resource) : base(services.AudioService)
		{
			Services = services;
			go = services.PrefabFactoryService.Create(resource);

			Container = getChild("MainWindow/MainWindow/Container");
			TimeLeftText = getTextField("MainWindow/TextTime");

			AddListeners();
		}

		public void Back()
		{
			InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
		}

		/// <summary>
		/// Protected so subclasses expose it through their own typed Build. Each call adds one
		/// subscription per event and one slot per reward, and Destroy undoes one round, so each
		/// call should be paired with a Destroy.
		/// </summary>
		protected void Build(PromoProduct promoProduct)
		{
			PromoProduct = promoProduct;
			Pack = Services.DiscountsService.GetDiscountPack(PromoProduct.discountPack);
			
			Services.IapService.OnPromoBought += OnPackBought;
			Services.IapService.OnPromoNotBought += OnPackNotBought;
			Services.PromoService.GlobalPromoManager.OnPromoTimeChanged += OnPromoTimeChanged;

			Services.InputService.Deactivate();
			Services.EventService.PopupChanged(PopupType.PROMO);

			Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

			Services.AnalyticsService.DesignEvent(1f, AnalyticsService.GaEvent.Promo.ToString(), "View", PromoProduct.gaId);

			SetupView();
			CreateSlots();
			// Buttons are enabled last, once the texts and slots exist.
			enableButtons();
		}

		public override void Destroy()
		{
			// Slots go back to the pool and the list is cleared, so a later Build starts with an
			// empty list instead of appending to old slots.
			foreach (PromotionSlot slot in Slots)
			{
				slot.Destroy();
			}
			Slots.Clear();

			Services.PromoService.GlobalPromoManager.OnPromoTimeChanged -= OnPromoTimeChanged;

			Services.IapService.OnPromoBought -= OnPackBought;
			Services.IapService.OnPromoNotBought -= OnPackNotBought;
		}

		private void SetupView()
		{
			getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate(PromoProduct.titleText);

			getTextField("MainWindow/Text").text = Services.TranslationService.Translate("PromotionPopup_CountdownText");
			getTextField("MainWindow/VioletArrow/RabatAmount").text = PromoProduct.discountText;
			getTextField("MainWindow/VioletArrow/RabatText").text = Services.TranslationService.Translate("PromotionPopup_RabatText");
			getTextField("MainWindow/ButtonsBuy/BuyNow/Text").text = Services.IapService.GetLocalizedPrice(Pack);

			// For infinite promotions both the countdown and its caption text are hidden.
			TimeLeftText.gameObject.SetActive(!PromoProduct.IsInfinite());
			getChild("MainWindow/Text").gameObject.SetActive(!PromoProduct.IsInfinite());
		}

		private void CreateSlots()
		{
			List<Reward> rewards = Services.DiscountsService.GetPackRewards(Pack);
			// One slot per reward in list order; an empty reward list leaves the container empty.
			for (int i = 0; i < rewards.Count; i++)
			{
				AddSlot(rewards[i]);
			}
		}

		private void AddSlot(Reward reward)
		{
			PromotionSlot slot = CreateSlot(reward);
			// Initialize must come before Go is read, because the slot takes its pooled object
			// there.
			slot.Initialize();
			// worldPositionStays false keeps the prefab's local layout values instead of
			// preserving its world position under the container.
			slot.Go.transform.SetParent(Container, false);
			Slots.Add(slot);
		}

		/// <summary>
		/// Chooses the slot type, and with it the pooled icon resource, for each reward.
		/// </summary>
		protected abstract PromotionSlot CreateSlot(Reward reward);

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

			// OnShowOut is bound to the UniversalPopupShowOut animation with 0.95 here, against
			// 0.99 in the coin popup.
			go.AddComponent<FxComponent>().SetCallback("UniversalPopupShowOut", OnShowOut, 0.95f);
		}

		private void OnPackBought(DiscountPack pack, string transactionId)
		{
			state = PromotionPopupState.Buy;

			// Recorded as the pack name and googleId joined by an underscore, e.g. Gold and g1
			// give Gold_g1.
			Services.DataStoreService.PaymentInfo(transactionId, pack.name + "_" + pack.googleId, AnalyticsService.GaPaymentSource.Promo);

			Services.AnalyticsService.DesignEvent(1f, AnalyticsService.GaEvent.Promo.ToString(), "BuyConfirmed", PromoProduct.gaId);

			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void OnPackNotBought(DiscountPack obj)
		{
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
			// The popup is hidden before the state is checked. Only Close restores input, the
			// popup type and the blend; Buy and SynchroFail hand over to another popup with them
			// still set.
			Services.PopupService.Hide(this);
			if (state == PromotionPopupState.Close)
			{
				Services.EventService.PopupChanged(PopupType.NONE);
				Services.ViewService.CarView.HideBlend();
				Services.InputService.Activate();
				return;
			}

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
			// value is the milliseconds left; e.g. 3600000 becomes a one-hour TimeSpan that
			// HumanizeBig formats.
			TimeLeftText.text = global::System.TimeSpan.FromMilliseconds(value).HumanizeBig();
		}
	}
}
