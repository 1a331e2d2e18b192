/*
 * Variant of the spin wheel in which the free spin starts at once. The free button draws a spin
 * from FreeSpinManager and starts the wheel. GetState returns Free while a free spin is available
 * and Pay otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using Welnevan.Model;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using TMPro;

namespace Welnevan.View
{
	public class SpinFreePopup : SpinPopup
	{
		public SpinFreePopup(ICarServices services) : base(services) {}

		protected override void AbstractAddLiseners()
		{
			addOnClickEvent("MainWindow/ButtonAnim/ButtonBuy", SpinFree);
		}

		protected override void AbstractSetTexts()
		{
			getTextField("MainWindow/ButtonAnim/ButtonBuy/Text").text = Services.TranslationService.Translate("SpinPopup_FreeButton");
		}

		protected override void SetStateBySpinType(SpinPopupState nextState)
		{
			// Same guard as the other variant: no redundant updates, and none after a spin or
			// close has set exitState.
			if(state != nextState && exitState == SpinPopupExitState.Default)
			{
				state = nextState;

				getChild("MainWindow/ButtonAnim/ButtonBuy").gameObject.SetActive(state == SpinPopupState.Free);
				getChild("TextFree").gameObject.SetActive(state == SpinPopupState.Free);

				getChild("MainWindow/ButtonBuyAnim/ButtonBuy").gameObject.SetActive(state == SpinPopupState.Pay);
				getChild("TextBuy").gameObject.SetActive(state == SpinPopupState.Pay);
				TimeText.gameObject.SetActive(state == SpinPopupState.Pay);
			}
		}

		protected override SpinPopupState GetState()
		{
			if(!Services.SpinService.FreeSpinManager.CanSpin())
				return SpinPopupState.Pay;

			return SpinPopupState.Free;
		}

		private void SpinFree()
		{
			exitState = SpinPopupExitState.Free;
			// Stored for OnShowOut, which passes it to AddSpinReward and ShowSpinReward.
			result = Services.SpinService.FreeSpinManager.Spin();
			Spin();
			// Runs after Spin, so reward already holds the drawn prize.
			Services.AnalyticsService.Helper.DailySpinClickedFree(reward);
		}
	}
}
