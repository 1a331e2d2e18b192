/*
 * Extends the coin-based continues popup with a rewarded-ad button. The constructor wires the
 * watch button, and Build translates both button texts and picks which of the twin ad buttons is
 * visible. A watch click disables the buttons, subscribes OnAdsResult to the ad service and shows
 * the ad. The single result either records AdWatched and plays the show-out animation, or logs the
 * skip or failure, re-checks readiness and re-enables the buttons. StopWatching is the one place
 * that unsubscribes, and both the result handler and Destroy call it.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.Ads;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// The out-of-moves popup for a player who may watch a rewarded ad: besides buying the
    /// continues with coins, a finished ad gives the extra moves for free. While no ad is ready
    /// the watch button is replaced by its "unavailable" twin.
    /// </summary>
    public class AdsBuyContinuesPopup : BuyContinuesPopup
    {
        public const string GUI = "Pay2ContinueAdsScr";
        public const string WatchVideoButton = "MainWindow/ButtonWatchVideo/ButtonBuy";
        public const string VideoUnavailableButton = "MainWindow/ButtonWatchVideoUnavaliable/ButtonBuy";

        /// <summary>
        /// True from Show until the result arrives; it blocks a second watch and tells StopWatching
        /// whether the handler is still subscribed.
        /// </summary>
        private bool isWatching;

        public AdsBuyContinuesPopup(ICarServices services) : base(services, GUI)
        {
            addOnClickEvent(WatchVideoButton, OnWatchVideoClicked);
        }

        public override BuyContinuesPopup Build()
        {
            getTextField(WatchVideoButton + "/Text").text = Services.TranslationService.Translate("BuyContinuesPopup_WatchVideo");
            getTextField(VideoUnavailableButton + "/Text").text = Services.TranslationService.Translate("BuyContinuesPopup_VideoUnavailable");
            // Readiness is checked on every Build, so the visible twin matches the ad state when
            // the popup opens.
            RefreshVideoButtons();

            return base.Build();
        }

        public override void Destroy()
        {
            // Unsubscribing first keeps a late ad result from running OnAdsResult against the
            // destroyed GameObject.
            StopWatching();
            base.Destroy();
        }

        protected override void OnBuyClicked()
        {
            disableButtons();

            // Only checks the balance and spends nothing here; with a cost of 900 and 500 coins,
            // state becomes NoMoney.
            if (Services.GameStateService.HasCoins(continuesPack.cost))
            {
                state = BuyContinuesState.Bought;
            }
            else
            {
                state = BuyContinuesState.NoMoney;
            }
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        protected override void OnCloseClicked()
        {
            Services.AnalyticsService.Helper.CloseNoMovesWindow();
            Services.AudioService.Play("button_red");

            disableButtons();

            state = BuyContinuesState.Close;
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void RefreshVideoButtons()
        {
            bool ready = Services.Ads.IsReady();
            // The paths end at ButtonBuy, so the wrapping parent is toggled, and exactly one of
            // the two twins stays active.
            getChild(WatchVideoButton).parent.gameObject.SetActive(ready);
            getChild(VideoUnavailableButton).parent.gameObject.SetActive(!ready);
        }

        private void OnWatchVideoClicked()
        {
            if (isWatching)
            {
                return;
            }

            // Buttons stay disabled for the whole ad, so buy and close cannot act before the
            // result.
            disableButtons();
            isWatching = true;
            Services.AnalyticsService.DesignEvent("Ads", "WatchAdContinuesButtonClicked");
            Services.DataStoreService.Game(0, "ads:continues:clicked");
            Services.AnalyticsService.Helper.VideoAddsEvent("rewarded_continues", "UNITY_ADS", "started");
            // The handler is subscribed before Show so that a result raised during Show is not
            // missed.
            Services.Ads.OnResult += OnAdsResult;
            Services.Ads.Show();
        }

        private void OnAdsResult(AdsShowResult result)
        {
            // Unsubscribes at once, so each ad shown is handled a single time.
            StopWatching();

            if (result == AdsShowResult.Finished)
            {
                Services.AnalyticsService.Helper.VideoAddsEvent("rewarded_continues", "UNITY_ADS", "finished");
                state = BuyContinuesState.AdWatched;
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
                return;
            }

            // Any result other than Finished or Skipped is logged as failed, and neither case
            // gives moves.
            Services.AnalyticsService.Helper.VideoAddsEvent("rewarded_continues", "UNITY_ADS", result == AdsShowResult.Skipped ? "skipped" : "failed");
            // The ad may no longer be ready after a skip or failure, so the twins are re-chosen
            // before the buttons come back.
            RefreshVideoButtons();
            enableButtons();
        }

        private void StopWatching()
        {
            if (isWatching)
            {
                isWatching = false;
                Services.Ads.OnResult -= OnAdsResult;
            }
        }
    }
}
