/*
 * Variant of the spin wheel in which the free spin is earned by watching a rewarded ad. GetState
 * maps free-spin availability and ad readiness to Free, Unavailable or Pay, and SetStateBySpinType
 * shows the matching buttons and texts. AdSpin subscribes to the ad result, shows the ad and
 * disables buttons. AdsOnOnResult unsubscribes and, only when the ad finished, draws the free spin
 * and starts the wheel; otherwise it re-enables the buttons.
 */
using Welnevan.Model;
using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using UnityEngine;
using UnityEngine.UI;
using Welnevan.Controller.Services.AnimationService;
using TMPro;
using Welnevan.Controller.Services.Ads;

namespace Welnevan.View
{
	public class SpinAdsPopup : SpinPopup
	{
		public SpinAdsPopup(ICarServices services) : base(services) { }

		protected override void AbstractAddLiseners()
		{
			addOnClickEvent("MainWindow/ButtonWatchVideo/ButtonBuy", AdSpin);
		}

		protected override void AbstractSetTexts()
		{
			getTextField("MainWindow/ButtonWatchVideo/ButtonBuy/Text").text = Services.TranslationService.Translate("SpinPopup_WatchVideo");
			getTextField("MainWindow/ButtonWatchVideoUnavaliable/ButtonBuy/Text").text = Services.TranslationService.Translate("SpinPopup_VideoUnavailable");
		}

		protected override void SetStateBySpinType(SpinPopupState nextState)
		{
			// Skips updates that would not change anything. Once a spin or close choice has set
			// exitState away from Default, timer ticks can no longer swap the buttons.
			if(state != nextState && exitState == SpinPopupExitState.Default)
			{
				state = nextState;

				getChild("MainWindow/ButtonWatchVideo/ButtonBuy").gameObject.SetActive(state == SpinPopupState.Free);
				getChild("TextFree").gameObject.SetActive(state == SpinPopupState.Free);
				// Shown instead of the watch button when a free spin is due but no ad is ready.
				getChild("MainWindow/ButtonWatchVideoUnavaliable/ButtonBuy").gameObject.SetActive(state == SpinPopupState.Unavailable);

				getChild("MainWindow/ButtonBuyAnim/ButtonBuy").gameObject.SetActive(state == SpinPopupState.Pay);
				getChild("TextBuy").gameObject.SetActive(state == SpinPopupState.Pay);
				TimeText.gameObject.SetActive(state == SpinPopupState.Pay);
			}
		}

		private void AdSpin()
		{
			// Set before the ad so that, once the ad finishes, Spin's analytics and OnShowOut
			// treat the spin as free.
			exitState = SpinPopupExitState.Free;
			Services.AnalyticsService.DesignEvent("Ads", "WatchAdSpinButtonClicked");
			Services.DataStoreService.Game(0, "ads:spin:clicked");
			Services.Ads.OnResult += AdsOnOnResult;
			Services.Ads.Show();
			disableButtons();
			Services.AnalyticsService.Helper.VideoAddsEvent("rewarded_spin", "UNITY_ADS", "started");
		}

		private void AdsOnOnResult(AdsShowResult showResult)
		{
			// Removed on the first result, so each AdSpin gets exactly one callback.
			Services.Ads.OnResult -= AdsOnOnResult;
			if(showResult == AdsShowResult.Finished)
			{
				// The stored result is later passed by OnShowOut to AddSpinReward and
				// ShowSpinReward.
				result = Services.SpinService.FreeSpinManager.Spin();
				Services.AnalyticsService.Helper.VideoAddsEvent("rewarded_spin", "UNITY_ADS", "finished");
				Spin();
			}
			else if(showResult == AdsShowResult.Skipped)
			{
				Services.AnalyticsService.Helper.VideoAddsEvent("rewarded_spin", "UNITY_ADS", "skipped");
				enableButtons();
			}
			else
			{
				enableButtons();
			}

			Services.AnalyticsService.DesignEvent("Ads", "Spin", "Result", showResult.ToString());
			Services.DataStoreService.Game(0, "ads:spin:result", showResult.ToString());
			Services.AnalyticsService.Helper.DailySpinClickedFree(reward);
		}

		/// <summary>
		/// Example: a free spin is due but no ad is loaded → Unavailable; no free spin is due → Pay
		/// whether or not an ad is ready.
		/// </summary>
		protected override SpinPopupState GetState()
		{
			if(Services.SpinService.FreeSpinManager.CanSpin())
			{
				if(Services.Ads.IsReady())
					return SpinPopupState.Free;
				else
					return SpinPopupState.Unavailable;
			}

			return SpinPopupState.Pay;
		}
	}
}
