/*
 * Base for coin-shop windows: it opens the shop, sends purchase clicks through synchronization to
 * the IAP service, and decides what follows once the hide animation ends. Build stores the success
 * and fail actions, subscribes to IAP results, blocks game input, shows the coin counter and
 * blend, then calls the subclass's OnShow. Each outcome (close, pack bought, promo bought, sync
 * failure) writes closeState and calls Hide, which starts the SHOW_OUT animation. The animation's
 * OnShowOut callback then reads closeState and does one of three things: restore the game and call
 * OnFail, open the confirm popup that later calls OnSuccess, or open the connect popup.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.FunnelService.Funnels;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using UnityEngine.Events;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View
{
  public abstract class PaymentsPopup : BaseGui, IBaseCarPopup
  {
    protected readonly ICarServices Services;
    protected Action OnSuccess;
    protected Action OnFail;
    protected AnalyticsService.GaPaymentSource Source;
    /// <summary>
    /// Set by each outcome handler before Hide, and read later in OnShowOut after the hide
    /// animation has played.
    /// </summary>
    protected PaymentsCloseState closeState;
    private string transactionId;
    private string packName;

    /// <summary>
    /// Read in this base constructor before the subclass constructor body runs, as are CloseButton
    /// and HideAnimation in AddListeners, so overrides must return values that need no subclass
    /// fields.
    /// </summary>
    public abstract string GUI { get; }
    protected abstract string CloseButton { get; }
    protected abstract string HideAnimation { get; }

    public GameObject GO
    {
      get { return go; }
    }

    protected PaymentsPopup(ICarServices services) : base(services.AudioService)
    {
      Services = services;
      go = services.PrefabFactoryService.Create(GUI);
      AddListeners();
    }

    public PaymentsPopup Build(AnalyticsService.GaPaymentSource source, Action onSucces, Action onFail)
    {
      OnSuccess = onSucces;
      OnFail = onFail;
      Source = source;
      AddIapCallbacks();
      Services.InputService.Deactivate();
      Services.EventService.PopupChanged(PopupType.PAYMENTS);
      Services.CarView.TopCoin.Show();
      Services.ViewService.CarView.ShowBlend();
      Services.AnalyticsService.DesignEvent("Cennik", "Show");
      OnShow();
      if (source != AnalyticsService.GaPaymentSource.AddCoinButton)
        Services.FunnelService.OneTimeFunnel.SendEventToLevel(OneTimeFunnel.OneTimeEvents.FirstNoCoinWindow);
      return this;
    }

    public void Back()
    {
      InvokeClick(CloseButton);
    }

    /// <summary>
    /// Undoes the subscriptions made in AddIapCallbacks; subclasses call this from their own
    /// Destroy.
    /// </summary>
    public override void Destroy()
    {
      Services.IapService.OnBought -= OnPackBought;
      Services.IapService.OnNotBought -= OnPackNotBought;
      Services.IapService.OnPromoBought -= OnPromoBought;
      Services.IapService.OnPromoNotBought -= OnPromoNotBought;
    }

    protected void OnBuyClick(ExchangePack pack)
    {
      disableButtons();
      Services.AnalyticsService.DesignEvent("Buy", "Cennik", pack.name);
      // The purchase starts only after synchronization succeeds; otherwise OnSynchronizeFail
      // closes the window with SynchroFail so the connect popup is offered.
      Services.SynchronizeService.SynchronizeIfConnected(() => Services.IapService.Buy(pack), OnSynchronizeFail);
      Services.DataStoreService.ActionHelper.Window("buyCoins", "select");
    }

    protected void OnPromoBuyClick(DiscountPack pack)
    {
      disableButtons();
      Services.AnalyticsService.DesignEvent("Buy", "Cennik", pack.name);
      Services.SynchronizeService.SynchronizeIfConnected(() => Services.IapService.Buy(pack), OnSynchronizeFail);
    }

    private void AddIapCallbacks()
    {
      Services.IapService.OnBought += OnPackBought;
      Services.IapService.OnNotBought += OnPackNotBought;
      Services.IapService.OnPromoBought += OnPromoBought;
      Services.IapService.OnPromoNotBought += OnPromoNotBought;
    }

    private void AddListeners()
    {
      addOnClickEvent(CloseButton, OnCloseClicked);
      go.AddComponent<FxComponent>().SetCallback(HideAnimation, OnShowOut);
    }

    protected virtual void OnShowOut(GameObject obj)
    {
      Services.PopupService.Hide(this);
      if (closeState == PaymentsCloseState.Close)
      {
        Services.DataStoreService.ActionHelper.Window("buyCoins", "close");
        // OnClose restores input and blend and calls OnFail, so closing without buying reaches the
        // caller as a failure.
        OnClose();
      }
      else if (closeState == PaymentsCloseState.Buy || closeState == PaymentsCloseState.BuyPromo)
      {
        Services.DataStoreService.PaymentInfo(transactionId, packName, Source);
        // Input and blend are not restored here; the confirm popup's own close does that before
        // OnPaymentConfirmClosed calls OnSuccess.
        Services.PopupService.ShowPaymentsConfirm(OnPaymentConfirmClosed);
        Services.AnalyticsService.Helper.PurchaseSource(Source, Services.GameStateService.Level, Services.PlayService.GameType,
          Services.HappeningService.Level, Services.HappeningService.Manager.Contest);
      }
      else if (closeState == PaymentsCloseState.SynchroFail)
        Services.PopupService.ShowConnect(ConnectPopupState.DEFAULT, OnConnectClosed);
    }

    private void OnCloseClicked()
    {
      closeState = PaymentsCloseState.Close;
      disableButtons();
      Hide();
    }

    private void OnConnectClosed()
    {
      // Reopens the shop with the original source and actions, so the caller's success and fail
      // actions carry over to the new window.
      Services.PopupService.ShowPayments(Source, OnSuccess, OnFail);
    }

    private void OnClose()
    {
      Services.EventService.PopupChanged(PopupType.NONE);
      Services.ViewService.CarView.HideBlend();
      Services.InputService.Activate();
      if (OnFail != null) OnFail();
    }

    private void OnPaymentConfirmClosed()
    {
      if (OnSuccess != null) OnSuccess();
    }


    private void OnPackBought(ExchangePack pack, string transactionId)
    {
      closeState = PaymentsCloseState.Buy;
      this.transactionId = transactionId;
      // For a pack named A with googleId B the stored name is "A_B"; it goes with the transaction
      // id to PaymentInfo in OnShowOut.
      packName = pack.name + "_" + pack.googleId;
      Services.DataStoreService.ActionHelper.Window("buyCoins", "buy");
      Hide();
    }

    private void OnPackNotBought(ExchangePack obj)
    {
      // A failed purchase leaves the window open and closeState unchanged, and enables the buttons
      // again so the player can retry.
      enableButtons();
    }

    private void OnPromoBought(DiscountPack pack, string transactionId)
    {
      closeState = PaymentsCloseState.BuyPromo;
      this.transactionId = transactionId;
      packName = pack.name + "_" + pack.googleId;
      Hide();
    }

    protected void Hide()
    {
      Services.CarView.TopCoin.Hide();
      // The SHOW_OUT trigger plays the hide animation, whose event calls OnShowOut through the
      // FxComponent set up in AddListeners; OnHide lets subclasses hide their own parts at the
      // same time.
      go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
      OnHide();
    }

    protected abstract void OnShow();
    protected abstract void OnHide();

    private void OnPromoNotBought(DiscountPack obj)
    {
      enableButtons();
    }

    private void OnSynchronizeFail()
    {
      closeState = PaymentsCloseState.SynchroFail;
      Hide();
    }

    /// <summary>
    /// FriendsInvite has no branch in this class's OnShowOut; a subclass that sets it handles it in
    /// its own override.
    /// </summary>
    protected enum PaymentsCloseState
    {
      Buy,
      BuyPromo,
      Close,
      SynchroFail,
      FriendsInvite,
    }

  }
}
