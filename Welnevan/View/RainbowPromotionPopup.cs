/*
 * Runs a promotion popup that splits a pack's rewards over two rows: the first two become
 * ray-styled slots in the top container, and the rest become default slots in the bottom one.
 * Build resolves the pack, subscribes to purchase events, blocks input, fills the description and
 * price, and creates the slots. Buy, close and sync-failure handling set a state and play the
 * show-out animation. OnShowOut then hides the popup and restores input, confirms the payment or
 * opens the connect popup. There is no countdown, so no promo time event is subscribed.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View
{
	public class RainbowPromotionPopup : BaseGui, IBaseCarPopup
	{
        public const string GUI = "RainbowPromotionPack";

		/// <summary>
		/// Passed to every slot so they can reach the pool and sprite services.
		/// </summary>
		protected readonly ICarServices Services;

		private readonly Transform TopContainer;
		private readonly Transform BottomContainer;

		/// <summary>
		/// Chooses OnShowOut's branch; it is set by each handler that plays the show-out animation.
		/// </summary>
		private PromotionPopupState state = PromotionPopupState.Buy;

		private PromoProduct PromoProduct;

		private DiscountPack Pack;

		public GameObject GO => go;

		/// <summary>
		/// Holds the slots of both rows; Destroy returns each one to the pool and clears the list.
		/// </summary>
		public readonly List<PromotionSlot> Slots = new List<PromotionSlot>();

		public RainbowPromotionPopup(ICarServices services) : base(services.AudioService)
		{
			Services = services;
			go = services.PrefabFactoryService.Create(GUI);

			TopContainer = getChild("MainWindow/BG/TopContainer");
			BottomContainer = getChild("MainWindow/BG/BottomContainer");

			AddListeners();
		}

		public void Back()
		{
			InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
		}

		/// <summary>
		/// Must run before the buttons are used, since their handlers read PromoProduct and Pack.
		/// Each call adds one subscription per purchase event, which Destroy removes once.
		/// </summary>
		public RainbowPromotionPopup Build(PromoProduct promoProduct)
		{
			PromoProduct = promoProduct;
			Pack = Services.DiscountsService.GetDiscountPack(PromoProduct.discountPack);

			Services.IapService.OnPromoBought += OnPackBought;
			Services.IapService.OnPromoNotBought += OnPackNotBought;

			Services.InputService.Deactivate();
			Services.EventService.PopupChanged(PopupType.PROMO);

			Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

			Services.AnalyticsService.DesignEvent(1f, AnalyticsService.GaEvent.Promo.ToString(), "View", PromoProduct.gaId);

			SetupView();
			CreateSlots();
			enableButtons();
			return this;
		}

		public override void Destroy()
		{
			foreach (PromotionSlot slot in Slots)
			{
				slot.Destroy();
			}
			Slots.Clear();

			Services.IapService.OnPromoBought -= OnPackBought;
			Services.IapService.OnPromoNotBought -= OnPackNotBought;
		}

		private void SetupView()
		{
			getTextField("MainWindow/Description").text = Services.TranslationService.Translate(PromoProduct.description);
			// The Price label gets a fixed translated caption; the localized store price goes to
			// Count_Price.
			getTextField("MainWindow/Price").text = Services.TranslationService.Translate("RainbowPromotionPopup_Price");
			getTextField("MainWindow/ButtonsBuy/BuyNow/Text").text = Services.TranslationService.Translate("RainbowPromotionPopup_Btn");
			getTextField("MainWindow/Count_Price").text = Services.IapService.GetLocalizedPrice(Pack);
		}

		private void CreateSlots()
		{
			List<Reward> rewards = Services.DiscountsService.GetPackRewards(Pack);
			// Rewards are placed in list order, so their order decides which ones land in the top
			// row.
			for (int i = 0; i < rewards.Count; i++)
			{
				AddSlot(rewards[i], i);
			}
		}

		private void AddSlot(Reward reward, int i)
		{
			PromotionSlot slot = null;
			// The index picks both style and row. With five rewards, indices 0 and 1 become
			// RaysPromotionSlot in TopContainer and 2, 3 and 4 become DefaultPromotionSlot in
			// BottomContainer; a single reward fills only the top row.
			if (i < 2)
			{
				slot = new RaysPromotionSlot(Services, reward);
			}
			else
			{
				slot = new DefaultPromotionSlot(Services, reward);
			}
			
			// Initialize loads the pooled object, so it must come before Go is read.
			slot.Initialize();
			// The same index test as above keeps each slot's style matched to its row;
			// worldPositionStays false keeps the prefab's local layout.
			slot.Go.transform.SetParent(i < 2 ? TopContainer : BottomContainer, false);
			Slots.Add(slot);
		}

		private void OnBuyClicked()
		{
			Services.AnalyticsService.DesignEvent(1f, AnalyticsService.GaEvent.Promo.ToString(), "Buy", PromoProduct.gaId);

			// Buttons stay disabled until the store reports the promo not bought or the popup
			// leaves.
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

			// GetComponent is used here, not AddComponent, so the RainbowPromotionPack prefab must
			// already carry an FxComponent or SetCallback is called on null.
			go.GetComponent<FxComponent>().SetCallback("UniversalPopupShowOut", OnShowOut, 0.95f);
		}

		private void OnPackBought(DiscountPack pack, string transactionId)
		{
			state = PromotionPopupState.Buy;

			// Recorded as the pack name and googleId joined by an underscore.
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
			// Only Close restores input, the popup type and the blend; Buy and SynchroFail leave
			// them set while the next popup opens.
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
			// After a sync failure, closing the connect popup shows the same promotion again for
			// another try.
			Services.PopupService.ShowPromotion(PromoProduct);
		}

		private enum PromotionPopupState
		{
			Buy,
			Close,
			SynchroFail
		}
	}
}
