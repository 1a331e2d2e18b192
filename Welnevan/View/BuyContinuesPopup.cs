/*
 * Runs the shared out-of-moves popup, which offers a pack of extra moves for coins. Build shows
 * the popup, fetches the current pack from the continues controller and fills its texts. The click
 * handlers are registered once in the constructor. They only disable the buttons, record a
 * BuyContinuesState and fire the SHOW_OUT trigger; OnShowOut, bound through the FxComponent
 * callback, then acts on the recorded state. A purchase without enough coins goes to the payments
 * popup, whose OnCoinsBought callback retries it. Every exit ends in HidePopup, which undoes the
 * popup type, blend and layer changes made by Build, while subclasses decide what the buy and
 * close clicks mean.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View
{
    public abstract class BuyContinuesPopup : BaseGui, IBaseCarPopup
    {
        /// <summary>
        /// Outcome picked by a click and read later by OnShowOut; Default and Tease have no branch
        /// there, so a show-out callback in either state does nothing.
        /// </summary>
        public enum BuyContinuesState
        {
            Default,
            Close,
            Bought,
            NoMoney,
            Tease,
            FreeBought,
            AdWatched,
        }

        protected readonly ICarServices Services;

        /// <summary>
        /// Reset to Default by every Build, so the same instance can be shown again after an
        /// earlier outcome.
        /// </summary>
        public BuyContinuesState state;

        /// <summary>
        /// Fetched again on each Build; SetSlot shows a price of 0 for a null pack, while the
        /// purchase paths read its cost directly.
        /// </summary>
        protected ContinuesPack continuesPack;

        public GameObject GO { get { return go; } }

        protected BuyContinuesPopup(ICarServices services, string gui) : base(services.AudioService)
        {
            Services = services;
            // The prefab must exist before AddListeners, because the listeners are attached to
            // children of go; they are added once per instance, not once per Build.
            go = services.PrefabFactoryService.Create(gui);

            AddListeners();
        }

        /// <summary>
        /// State and pack are set before Fill reads continuesPack, and the buttons are re-enabled
        /// because every click handler disables them.
        /// </summary>
        public virtual BuyContinuesPopup Build()
        {
            Services.EventService.PopupChanged(PopupType.CONTINUES);
            Services.ViewService.CarView.ShowBlend();

            state = BuyContinuesState.Default;
            continuesPack = Services.GameService.Model.ContinuesController.GetContinuesPack();

            Fill();

            enableButtons();

            Services.AudioService.Play("moves_banner");

            // Lifts the ribbon panel onto the tutorial canvas while the popup is open; HidePopup
            // puts it back on GameCanvas.
            Services.GameService.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.TutorialCanvas);

            Services.AnalyticsService.DesignEvent("DefaultContinues", "Show");

            return this;
        }

        /// <summary>
        /// Sends a back action through the close button's click handler, so it takes the same path
        /// as tapping close, including a subclass step such as the happening tease.
        /// </summary>
        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public override void Destroy()
        {
        }

        protected abstract void OnBuyClicked();

        protected abstract void OnCloseClicked();

        /// <summary>
        /// Payments success callback; re-checks coins, e.g. cost 900 with a balance of 1000
        /// completes the purchase, while a balance still at 500 opens payments again.
        /// </summary>
        protected virtual void OnCoinsBought()
        {
            if (Services.GameStateService.HasCoins(continuesPack.cost))
            {
                OnBuySuccess();
            }
            else
            {
                OnBuyFail();
            }
        }

        protected void OnFreeBuySuccess()
        {
            // Index + 1 logs a 1-based number, e.g. Index 0 is sent as 1.
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.AddFreeMoves, Services.PlayService.Position.ToD4String(), Services.GameService.Model.ContinuesController.Index + 1);
            Services.GameService.Model.ContinuesController.AddMoves();
            HidePopup();
            Services.AudioService.Play("moves_yes");
        }

        /// <summary>
        /// Grants moves like the free path but logs no analytics event.
        /// </summary>
        protected void OnAdWatched()
        {
            Services.GameService.Model.ContinuesController.AddMoves();
            HidePopup();
            Services.AudioService.Play("moves_yes");
        }

        //*************************************************************GUI*************************************************************//
        private void Fill()
        {
            SetTexts();
            SetSlot();
        }


        //*************************************************************LISTERNERS*************************************************************//
        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);
            addOnClickEvent("MainWindow/CoinTop/ButtonAdd", OnAddCoinsClicked);
            addOnClickEvent("MainWindow/ButtonBuyAnim/ButtonBuy", OnBuyClicked);
            // The only place OnShowOut is bound, so all outcomes chosen by clicks run through this
            // callback.
            go.AddComponent<FxComponent>().SetCallback("Pay2continueScreenShowOut", OnShowOut, 0.95f);
        }

        //*************************************************************TEXTS*************************************************************//
        private void SetTexts()
        {
            getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("BuyContinuesPopup_Title");
            // Shows the granted moves with a plus sign, e.g. continuesMoves 5 gives "+5".
            getTextField("MainWindow/Goal/Counter").text = "+" + Services.SettingsService.GetParameters().continuesMoves;
            getTextField("MainWindow/Goal/TimeInfo").text = Services.TranslationService.Translate("BuyContinuesPopup_Description");
        }


        //*************************************************************ELEMENTS*************************************************************//
        private void SetSlot()
        {
            getTextField("MainWindow/ButtonBuyAnim/ButtonBuy/Text").text = Services.TranslationService.Translate("BuyContinuesPopup_ButtonBuy");
            getTextField("MainWindow/ButtonBuyAnim/ButtonBuy/Price").text = (continuesPack != null ? continuesPack.cost : 0).ToString();
            getTextField("MainWindow/CoinTop/Counter").text = Services.GameStateService.GameState.stats.coins.ToString();
        }


        /// <summary>
        /// Goes to payments even when the pack is affordable: NoMoney makes OnShowOut hide the
        /// popup and call OnBuyFail.
        /// </summary>
        private void OnAddCoinsClicked()
        {
            disableButtons();
            state = BuyContinuesState.NoMoney;
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            if (state == BuyContinuesState.Close)
            {
                OnClose();
                return;
            }

            if (state == BuyContinuesState.Bought)
            {
                OnBuySuccess();
                return;
            }
            if (state == BuyContinuesState.FreeBought)
            {
                OnFreeBuySuccess();
                return;
            }
            if (state == BuyContinuesState.AdWatched)
            {
                OnAdWatched();
                return;
            }

            if (state == BuyContinuesState.NoMoney)
            {
                // The popup is hidden before payments opens; if payments ends through
                // ShowBuyPopup, a continues popup is shown again through the popup service.
                HidePopup();
                OnBuyFail();
            }
        }


        private void ShowBuyPopup()
        {
            Services.PopupService.ShowBuyContinuesPopup();
        }

        private void OnBuyFail()
        {
            // Passes OnCoinsBought and ShowBuyPopup as the two callbacks of the payments popup.
            Services.PopupService.ShowPayments(GaPaymentSource.BuyMoves, OnCoinsBought, ShowBuyPopup);
        }

        private void OnBuySuccess()
        {
            // Analytics and the app event are logged before BuyContinuesPack runs, so they read
            // PaidIndex as it stands before this purchase is recorded.
            Services.AnalyticsService.Helper.PackBought(continuesPack, Services.PlayService.Position, Services.GameService.Model.ContinuesController.PaidIndex, "DefaultContinues");

            Services.FacebookService.LogAppEvent("fb_mobile_spent_credits", continuesPack.cost, new Dictionary<string, object> { { "source", continuesPack.name } });
            Services.GameService.Model.ContinuesController.BuyContinuesPack(continuesPack);
            // Deducts coins by passing the negated cost, e.g. cost 900 gives CoinsChange(-900).
            Services.DataStoreService.CoinsChange(-continuesPack.cost);

            HidePopup();
            Services.AudioService.Play("moves_yes");
        }

        private void OnClose()
        {
            HidePopup();
            // Clears CanBuyContinuesPack before Model.Continue() runs, so the model sees that the
            // offer was declined.
            Services.GameService.Model.ContinuesController.CanBuyContinuesPack = false;
            Services.GameService.Model.Continue();
        }

        /// <summary>
        /// Reverses what Build set up: popup type, blend, ribbon layer, then removal through the
        /// popup service.
        /// </summary>
        private void HidePopup()
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            Services.GameService.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.GameCanvas);
            Services.PopupService.Hide(this);
        }
    }
}
