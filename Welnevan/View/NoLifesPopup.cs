/*
 * Shown when the player has no lives. It offers a coin refill, asking friends, a Facebook
 * connection or closing, and reports the outcome through OnSuccess or OnFail. Build subscribes to
 * life changes and the refill timer, logs analytics and fills in texts. Each choice records
 * closeState and plays the show-out animation, and OnShowOut acts on that state once the animation
 * ends. Paths that leave the player with a life call OnSuccess. Paths that leave none usually
 * reopen this popup through ShowNoLifes, and only the close path calls OnFail.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.FunnelService;
using Welnevan.Controller.Services.FunnelService.Funnels;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using TMPro;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;
using DataStoreService = Welnevan.Controller.Services.DataStoreService;

namespace Welnevan.View
{
    public class NoLifesPopup : BaseGui, IBaseCarPopup
    {
        
        private readonly ICarServices Services;
        public static string GUI = "NoLivesScreen";

        /// <summary>
        /// None means no choice has been made yet. It is the only state in which a life change
        /// closes the popup on its own.
        /// </summary>
        private enum NoLifesPopupState
        {
            None, Close, Buy, NoMoney, Send, FbFail
        }
        
        public GameObject GO
        {
            get { return go; }
        }

        public AbstractFacebookConnector FbConnector { get; set; }
        private readonly TextMeshProUGUI lifesTimeText;
        private readonly TextMeshProUGUI lifesText;

        /// <summary>
        /// Set by every button handler before Hide and read in OnShowOut. It drives the whole
        /// outcome.
        /// </summary>
        private NoLifesPopupState closeState;
        private Action OnSuccess;
        private Action OnFail;

        public NoLifesPopup(ICarServices services) : base(services.AudioService)
        {
            this.Services = services;
            this.go = services.PrefabFactoryService.Create(GUI);
            lifesTimeText = getTextField("MainWindow/SlotsBG/TimerCounter");
            lifesText = getTextField("MainWindow/SlotsBG/Icon/Counter");
            FbConnector = new FacebookConnectorButton(this.Services, go, OnFbFail, OnFbSuccess);
            AddListeners();
            
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
        }

        public NoLifesPopup Build(Action onSuccess, Action onFail)
        {

            OnSuccess = onSuccess;
            OnFail = onFail;
            // Reset on every Build, because the popup is reopened through ShowNoLifes after failed
            // attempts.
            closeState = NoLifesPopupState.None;
            Services.FunnelService.OneTimeFunnel.SendEventToLevel(OneTimeFunnel.OneTimeEvents.FirstNoLifeWindow);
            Services.GameStateService.OnLifesChanged += OnLifesChanged;
            // Both subscriptions are paired with unsubscriptions in Destroy. The timer event
            // drives the countdown text, and the life event can close the popup.
            Services.LifeService.RefillManager.OnTimeChanged += TimeChanged;
            FbConnector.Init();
            this.Services.EventService.PopupChanged(PopupType.LIFES);
            this.Services.ViewService.CarView.ShowBlend(0.4f);
            this.Services.InputService.Deactivate();
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.NoLifeWindowAction, "Open");
            Services.AnalyticsService.Helper.NoMoreLifesWindowOpen();
            // The connect button is bound here, not in AddListeners; its handler only logs, and
            // the login runs through FbConnector.
            addOnClickEvent("MainWindow/ButtonsConnectAnim/ButtonConnect", OnLoginClicked);
            SetText();
            enableButtons();
            
            return this;
        }

        public override void Destroy()
        {
            FbConnector.Destroy();
            Services.GameStateService.OnLifesChanged -= OnLifesChanged;
            Services.LifeService.RefillManager.OnTimeChanged -= TimeChanged;
        }

        /// <summary>
        /// Also disables the Facebook connector, so its button cannot fire during the show-out
        /// animation.
        /// </summary>
        protected override void disableButtons()
        {
            base.disableButtons();
            FbConnector.Disable();
        }

        private void SetText()
        {

            ((TMP_Text) getTextField("MainWindow/ButtonsBuyAnim/ButtonBuy/Counter")).text =
                Services.SettingsService.GetParameters().refillCost.ToString();
            // The counter is set once here. OnLifesChanged does not update this text; it only
            // decides whether to close.
            SetLifes(Services.GameStateService.GameState.stats.lifes);
            
            
            ((TMP_Text) getTextField("MainWindow/Ribbon/Level")).text =
                Services.TranslationService.Translate("NoLifesPopup_Title");
            ((TMP_Text) getTextField("MainWindow/ButtonsBuyAnim/ButtonBuy/Text")).text =
                Services.TranslationService.Translate("NoLifesPopup_ButtonBuy");
            ((TMP_Text) getTextField("MainWindow/Description")).text =
                Services.TranslationService.Translate("NoLifesPopup_Description");
            ((TMP_Text) getTextField("MainWindow/SlotsBG/TimerText")).text =
                Services.TranslationService.Translate("NoLifesPopup_Timer");
            
            
        }
        
        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClicked);
            addOnClickEvent("MainWindow/ButtonsBuyAnim/ButtonBuy", OnBuyClicked);
            addOnClickEvent("MainWindow/ButtonsSendAnim/ButtonSend", OnSendClicked);
            // Adds an FxComponent and ties OnShowOut to the "NoLivesScreenShowOut" animation
            // event.
            go.AddComponent<FxComponent>().SetCallback("NoLivesScreenShowOut", OnShowOut, 0.95f);
        }
        
        private void OnLoginClicked()
        {
            Services.AnalyticsService.Helper.AddLifeFbLogin();
        }
        
        private void OnCloseClicked()
        {
            closeState = NoLifesPopupState.Close;
            Hide();
        }
        
        private void OnBuyClicked()
        {
            // CanRefill is checked at click time and only picks the path; no lives are bought
            // here. Buy leads to the confirmation popup, and NoMoney leads to payments.
            if (Services.LifeService.CanRefill())
            {
                closeState = NoLifesPopupState.Buy;
            }
            else
            {
                closeState = NoLifesPopupState.NoMoney;
            }
            
            Hide();
        }
        private void OnSendClicked()
        {
            closeState = NoLifesPopupState.Send;
            Hide();
        }

        private void OnShowOut(GameObject obj)
        {
            // The popup is hidden first. The branches below then only open follow-ups or run
            // callbacks.
            Services.PopupService.Hide(this);
            if (closeState == NoLifesPopupState.Close)
            {
                Services.DataStoreService.ActionHelper.Window("noLife", "close");
                Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.NoLifeWindowAction.ToString(), "Close");
                Services.AnalyticsService.Helper.NoMoreLifesWindowClose();
                // Only this path calls Close, which restores the popup type, blend and input. The
                // other paths leave these to the next popup or callback.
                OnClose();
            } else if (closeState == NoLifesPopupState.Buy)
            {
                Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.NoLifeWindowAction.ToString(), "Buy");
                OnBuy();
            } else if (closeState == NoLifesPopupState.Send)
            {
                Services.AnalyticsService.Helper.FBRequestFriendsForLives( 1, "no_lives");
                Services.DataStoreService.ActionHelper.Window("noLife", "request");
                Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.NoLifeWindowAction, "Ask");
                // After the request popup closes, OnRequestClosed checks whether a life has
                // arrived.
                Services.PopupService.ShowRequestAsk(OnRequestClosed);
            } else if (closeState == NoLifesPopupState.FbFail)
            {
                // Closing the Facebook-fail popup reopens this popup with the same callbacks.
                Services.PopupService.ShowFacebookFail(ShowNoLifes);
            }
            else
            {
                // Reached for NoMoney, because every other state that Hide can follow has its own
                // branch above.
                OnNoMoney();
            }
        }

        private void OnClose()
        {
            Close();
            OnFail?.Invoke();
        }
        
        /// <summary>
        /// Example: a life arrives from the refill timer while closeState is None. HasLife is true,
        /// so the popup closes exactly as if close had been pressed.
        /// </summary>
        private void OnLifesChanged(int value)
        {
            if (closeState == NoLifesPopupState.None && Services.LifeService.HasLife())
            {
                OnCloseClicked();
            }
        }

        private void SetLifes(int value)
        {
            ((TMP_Text) lifesText).text = value.ToString();
        }

        /// <summary>
        /// The value is in milliseconds and is turned into a TimeSpan before it is formatted with
        /// Humanize.
        /// </summary>
        private void TimeChanged(long value)
        {
            ((TMP_Text)(lifesTimeText)).text = TimeSpan.FromMilliseconds(value).Humanize();
        }
        
        /// <summary>
        /// On success the payments popup calls OnBuy, which checks again whether a refill is now
        /// affordable. On failure it calls OnNoBuy.
        /// </summary>
        private void OnNoMoney()
        {
            Services.PopupService
                .ShowPayments(AnalyticsService.GaPaymentSource.BuyLives, OnBuy, OnNoBuy);
        }
        
        /// <summary>
        /// A life already present wins, so OnSuccess runs without spending coins. Otherwise an
        /// affordable refill opens the confirmation popup, which refills and then calls OnSuccess.
        /// If it is still unaffordable, payments is offered again, so the loop lasts until the
        /// player has a life, affords a refill or declines.
        /// </summary>
        private void OnBuy()
        {
            if (Services.LifeService.HasLife())
            {
                OnSuccess?.Invoke();
                
                return;
            }
            if (Services.LifeService.CanRefill())
            {
                Services.DataStoreService.ActionHelper.Window("noLife", "buy");
                Services.AnalyticsService.Helper.PurchaseLifeInNoMoreLifeWindow(Services.SettingsService.GetParameters().maxLifes,
                    Services.SettingsService.GetParameters().refillCost);
                Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.CoinsSink.ToString(), "LivesRefill", 1, Services.SettingsService.GetParameters().refillCost);
                Services.PopupService.ShowLifesConfirm(OnSuccess);
            }
            else
            {
                OnNoMoney();
            }
        }

        /// <summary>
        /// Declining payment still succeeds if a life arrived in the meantime; otherwise this popup
        /// is shown again.
        /// </summary>
        private void OnNoBuy()
        {
            
            if (Services.LifeService.HasLife())
            {
                OnSuccess?.Invoke();
                return;
            }
            ShowNoLifes();
        }

        /// <summary>
        /// Asking friends succeeds only if a life is present when the request popup closes;
        /// otherwise this popup reopens.
        /// </summary>
        private void OnRequestClosed()
        {
            if (!Services.LifeService.HasLife())
            {
                ShowNoLifes();
                return;
            }
            OnSuccess?.Invoke();
            
        }

        private void Close()
        {
            this.Services.EventService.PopupChanged(PopupType.NONE);
            this.Services.ViewService.CarView.HideBlend();
            this.Services.InputService.Activate();
        }

        /// <summary>
        /// Records FbFail before Hide, so OnShowOut shows the Facebook-fail popup after the
        /// animation.
        /// </summary>
        private void OnFbFail()
        {
            Services.AnalyticsService.Helper.NoMoreLifesWindowFBFail();
            closeState = NoLifesPopupState.FbFail;
            Hide();
        }

        private void OnFbSuccess()
        {
            Services.AnalyticsService.Helper.FBLoginButtonClicked("map", "no_lives");
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Connect.ToString(), "NoLifes");
            Services.DataStoreService.FacebookInfo(DataStoreService.FacebookSource.NoLifes);
        }

        /// <summary>
        /// Reopens through PopupService with the same callbacks, so the first caller still gets the
        /// final outcome.
        /// </summary>
        private void ShowNoLifes()
        {
            Services.PopupService.ShowNoLifes(OnSuccess, OnFail);
        }

        /// <summary>
        /// Hides the top coin display, starts the show-out animation and disables every button,
        /// including the Facebook connector, until OnShowOut runs.
        /// </summary>
        private void Hide()
        {
            this.Services.CarView.TopCoin.Hide();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons();
        }

        
    }
}
