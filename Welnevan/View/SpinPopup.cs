/*
 * Base of the daily spin wheel popup. The constructor creates the prefab once and wires the close,
 * pay and subclass buttons. Build resets per-showing state, blocks input, fills the wheel slots,
 * picks the button state from the subclass GetState, switches to happy music and follows the
 * free-spin timer. A paid, free or ad spin draws a reward index, tweens the wheel to it and then
 * starts the exit animation. OnShowOut branches on exitState to grant the reward, open the coin
 * shop or call onClose; the reward and coin popups reopen this one through ShowThisPopup with the
 * same onClose.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;
using AudioService = Welnevan.Controller.Services.AudioService;

namespace Welnevan.View
{
	public abstract class SpinPopup : BaseGui, IBaseCarPopup
	{
		protected abstract void AbstractAddLiseners();
        protected abstract void AbstractSetTexts();
        protected abstract void SetStateBySpinType(SpinPopupState nextState);
		protected abstract SpinPopupState GetState();

		public const string GUI = "DailySpin2";
		/// <summary>
		/// SetSlots reads rewards[0] to rewards[7], so GetRewards must return at least this many
		/// entries; 8 × 45° makes a full circle.
		/// </summary>
		public const int iconsCount = 8;
		public const float degreesPerIcon = 45f;
		public const string ChildSprite = "MainWindow/DailyWheel/Container/Icon{0}";
		public const string ChildTextCount = "MainWindow/DailyWheel/Container/Icon{0}/TextCount";
		public const string ChildTextInfo = "MainWindow/DailyWheel/Container/Icon{0}/TextInfo";

		public GameObject GO { get { return go; } }

		protected readonly ICarServices Services;
		protected readonly TextMeshProUGUI TimeText;
		protected readonly IntValueComponent RotationCount;
		/// <summary>
		/// Default until the player spins or lacks coins; it selects the OnShowOut branch and
		/// blocks SetStateBySpinType.
		/// </summary>
		protected SpinPopupExitState exitState;
		protected SpinPopupState state;
		protected IList<SpinReward> rewards;
		protected SpinReward reward;
		protected SpinResult result;
		/// <summary>
		/// Called only when the popup closes without a spin; otherwise it is handed on to the
		/// reopened popup.
		/// </summary>
		protected Action onClose;

		public SpinPopup(ICarServices services) : base(services.AudioService)
		{
			this.Services = services;
			this.go = this.Services.PrefabFactoryService.Create(GUI);
			this.TimeText = getTextField("TextTime");
			this.RotationCount = go.GetComponent<IntValueComponent>();
			this.AddListeners();
		}

		public void Back()
		{
			this.InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
		}

		public SpinPopup Build(Action onClose)
		{
			this.result = SpinResult.Default;
			this.reward = null;
			this.exitState = SpinPopupExitState.Default;
			this.state = SpinPopupState.None;
			this.onClose = onClose;

			this.Services.InputService.Deactivate();
			this.Services.EventService.PopupChanged(PopupType.SPIN);
			this.Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

			this.rewards = this.Services.SpinService.RewardProvider.GetRewards();
			// Resets the wheel angle, since a previous spin left it rotated.
			this.getChild("MainWindow/DailyWheel").rotation = Quaternion.identity;

			this.SetTexts();
			this.SetSlots();
			// state was reset to None above, so this first call passes the state != nextState
			// check for every value the subclasses return.
			this.SetStateBySpinType(this.GetState());
			this.Services.DataStoreService.ActionHelper.Spin("Open");
			this.Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.DailySpinViews, this.Services.SpinService.FreeSpinManager.CanSpin() ? "Free" : "Pay", "Views");

			PlayHappyMusic();
			// Removed in Destroy; the timer drives OnSpinTimeChanged while the popup is open.
			Services.SpinService.FreeSpinManager.OnSpinTimeChanged += OnSpinTimeChanged;

			this.enableButtons();
			this.Services.AnalyticsService.Helper.DailySpinOpen();
			return this;
		}

		public override void Destroy()
		{
			Services.SpinService.FreeSpinManager.OnSpinTimeChanged -= OnSpinTimeChanged;
		}

		private void AddListeners()
		{
			this.addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", this.Hide);
			this.addOnClickEvent("MainWindow/ButtonBuyAnim/ButtonBuy", SpinPay);

			// Reuses an FxComponent already on the prefab, or adds one if there is none.
			FxComponent fx = go.GetComponent<FxComponent>() ?? go.AddComponent<FxComponent>();
			fx.SetCallback("DailySpin2_ShowOut", OnShowOut, 0.95f);

			AbstractAddLiseners();
		}	

		private void SetTexts()
		{
			this.getTextField("TextFree").text = Services.TranslationService.Translate("SpinPopup_Description");
			this.getTextField("TextBuy").text = Services.TranslationService.Translate("SpinPopup_DescriptionTime");
			this.getTextField("MainWindow/ButtonBuyAnim/ButtonBuy/Text").text = Services.TranslationService.Translate("SpinPopup_PayButton");
			this.getTextField("MainWindow/ButtonBuyAnim/ButtonBuy/Price").text = Services.SettingsService.GetParameters().spinCost.ToString();

			AbstractSetTexts();
		}	

		private void SetSlots()
		{
			// Slots are numbered 1..8 in the prefab paths while rewards is 0-based, so slot i
			// shows rewards[i - 1].
			for(int i = 1; i <= iconsCount; i++)
			{
				getPlaceholder(string.Format(ChildSprite, i)).sprite = GetSprite(rewards[i - 1]);
				// The count label shows only for quantities above 1: quantity 3 shows "x3", and
				// quantity 1 hides "x1".
				getChild(string.Format(ChildTextCount, i)).gameObject.SetActive(rewards[i - 1].quantity > 1);
				getTextField(string.Format(ChildTextCount, i)).text = "x" + rewards[i - 1].quantity;

				getChild(string.Format(ChildTextInfo, i)).gameObject.SetActive(!string.IsNullOrEmpty(rewards[i - 1].infoText));
				getTextField(string.Format(ChildTextInfo, i)).text = rewards[i - 1].infoText;
			}
		}
		
		private Sprite GetSprite(SpinReward reward)
		{
			return Services.SpriteFactoryService.GetRewardIcon(reward.type.ToEnum(RewardType.NONE));
		}

		protected void SpinPay()
		{
			// Without enough coins the popup closes with NoCoins, and OnShowOut then opens the
			// payments popup.
			if(Services.SpinService.CanBuy())
			{
				Services.SpinService.Buy();
				exitState = SpinPopupExitState.Pay;
				Spin();
			}
			else
			{
				exitState = SpinPopupExitState.NoCoins;
				Hide();
			}

			// On the pay path reward is the prize Spin just drew; on the NoCoins path it is still
			// the null set in Build.
			Services.AnalyticsService.Helper.DailySpinClickedPaid(reward, Services.SettingsService.GetParameters().spinCost);
		}

		protected void Hide()
		{
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			this.disableButtons();			
		}

		protected void Spin()
		{
			this.disableButtons();			
			// Hides the free and paid buttons for the duration of the spin.
			getChild("MainWindow/ButtonAnim/ButtonBuy").gameObject.SetActive(false);
			getChild("MainWindow/ButtonBuyAnim/ButtonBuy").gameObject.SetActive(false);
			// The drawn index picks both the prize and the wheel's target angle.
			int rewardIndex = Services.SpinService.RewardProvider.DrawReward(rewards);
			reward = rewards[rewardIndex];

			Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.DailySpin, exitState.ToString(), reward.name);
			// The tween ends in OnSpinCompleted, which calls Hide; the exit animation then reaches
			// OnShowOut.
			Services.TweenService.SpinWheel(getChild("MainWindow/DailyWheel").gameObject, GetRotationDegree(rewardIndex), this.OnSpinCompleted);
			Services.AudioService.Play("daily_spin_spin", 1f);

			// IsFirstSpin also stores the flag, so this tutorial analytics fires only once per
			// stored preference.
			if(IsFirstSpin())
				Services.AnalyticsService.Helper.TutorialSpin(reward);
		}

		private void OnSpinCompleted(ITween obj)
		{
			Services.AudioService.Play("daily_spin_win", 1f);
			Hide();
		}

		private void OnShowOut(GameObject obj)
		{
			this.Services.EventService.PopupChanged(PopupType.NONE);
			this.Services.ViewService.CarView.HideBlend();
			this.Services.InputService.Activate();
			this.Services.PopupService.Hide(this);
			Services.AnalyticsService.Helper.DailySpinClose();

			// The Pay and Free branches do the same work; both grant the prize and reopen this
			// popup after the reward popup.
			if(exitState == SpinPopupExitState.Pay)
			{
				Services.DataStoreService.ActionHelper.Spin(exitState.ToString(), reward.name);
				Services.RewardService.AddSpinReward(reward, result);
				Services.PopupService.ShowSpinReward(result, reward, ShowThisPopup);
			}
			else if(exitState == SpinPopupExitState.Free)
			{
				Services.DataStoreService.ActionHelper.Spin(exitState.ToString(), reward.name);
				Services.RewardService.AddSpinReward(reward, result);
				Services.PopupService.ShowSpinReward(result, reward, ShowThisPopup);
			}
			else if(exitState == SpinPopupExitState.NoCoins)
				Services.PopupService.ShowPayments(AnalyticsService.GaPaymentSource.DailySpin, OnCoinsCloseWithSuccess, OnCoinsCloseWithFail);
			else 
			{
				// Only this path restores menu music and calls onClose; the other paths keep happy
				// music because the spin popup comes back.
				Services.DataStoreService.ActionHelper.Spin("Close");
				StopHappyMusic();
				if(onClose != null) onClose();
			}
		}

		private void OnCoinsCloseWithSuccess()
		{
			Services.DataStoreService.ActionHelper.Spin("BuyCoins", "Buy");
			ShowThisPopup();
		}

		private void OnCoinsCloseWithFail()
		{
			Services.DataStoreService.ActionHelper.Spin("BuyCoins", "Close");
			ShowThisPopup();
		}

		private void ShowThisPopup()
		{
			Services.PopupService.ShowSpin(onClose);
		}

		private void OnSpinTimeChanged(long value)
		{
			this.SetStateBySpinType(GetState());
			// A negative remaining time is clamped, so -500 ms shows as zero.
			TimeText.text = TimeSpan.FromMilliseconds(Mathf.Max(0, value)).HumanizeBig();
		}

		private float GetRotationDegree(int rewardPosition)
		{
			// The result, modulo 360, is degreesPerIcon × rewardPosition + 22.5, the middle of
			// that slot's band, after RotationCount.value full turns. Example: value 5, position 2
			// → 1800 − (360 − 90 − 22.5) = 1552.5, and 1552.5 − 1440 = 112.5.
			return RotationCount.value * 360f - (360f - degreesPerIcon * rewardPosition - degreesPerIcon / 2f);
		}

		private void PlayHappyMusic()
		{
			this.Services.AudioService.MusicPlayer.Stop(AudioService.MusicType.Menu);
			this.Services.AudioService.MusicPlayer.Play(AudioService.MusicType.Happy, 0f);
		}

		private void StopHappyMusic()
		{
			this.Services.AudioService.MusicPlayer.Stop(AudioService.MusicType.Happy);
			this.Services.AudioService.MusicPlayer.Play(AudioService.MusicType.Menu, 0f);
		}

		private bool IsFirstSpin()
		{
			// Reads and sets the flag in one step, so only the first call after it is stored
			// returns true.
			if(!Services.PlayerPrefsService.GetBool("first_spin"))
			{
				Services.PlayerPrefsService.SaveBool("first_spin", true);

				return true;
			}

			return false;
		}
	}
}
