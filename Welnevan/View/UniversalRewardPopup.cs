/*
 * Shows up to five rewards from a list, each as an icon with an x-quantity label, and sets an
 * animator trigger chosen by the reward count. Build stores the list and onClose, blocks input
 * behind a blend and fills the texts and slots. UpdateAnimator reads the same list, so Build must
 * run first. OK starts the show-out animation, and OnShowOut restores input and the blend, hides
 * the popup and calls onClose if it is set.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
	public class UniversalRewardPopup : BaseGui, IBaseCarPopup
	{
		/// <summary>
		/// Upper bound on the slots SetSlots fills, IconBonus0 to IconBonus4.
		/// </summary>
		public const int SlotsCount = 5;

		public new GameObject GO => go;
		public const string GUI = "EventYourReward";

		private readonly Controller.Services.ICarServices Services;

		private List<NamedReward> rewards;
		private Action onClose;

		public UniversalRewardPopup(Controller.Services.ICarServices services) : base(services.AudioService)
		{
			this.Services = services;
			go = services.PrefabFactoryService.Create(GUI);
			AddListeners();
		}

		public void Back()
		{
			InvokeClick("ButtonOkAnim/ButtonOk");
		}

		public UniversalRewardPopup Build(List<NamedReward> rewards, Action onClose)
		{
			this.rewards = rewards;
			this.onClose = onClose;
			this.Services.InputService.Deactivate();
			Services.EventService.PopupChanged(PopupType.REWARD);
			this.Services.ViewService.CarView.ShowBlend(0.8f, 0, 0, 0);

			SetTexts();
			SetSlots();
			enableButtons();
			return this;
		}

		public override void Destroy() { }

		public override void UpdateAnimator()
		{
			go.GetComponent<Animator>().SetTrigger(GetTrigger());
			base.UpdateAnimator();
		}

		private void AddListeners()
		{
			addOnClickEvent("ButtonOkAnim/ButtonOk", Hide);
			// Uses GetComponent without adding one, so the prefab must already carry an
			// FxComponent.
			var functionsComponent = go.GetComponent<FxComponent>();
			functionsComponent.SetCallback("EventYourRewardShowOutScreen", OnShowOut, 0.95f);
		}

		private void SetTexts()
		{
			((TMP_Text)getTextField("Your")).text = Services.TranslationService.Translate("RewardPopup_TitleYour");
			((TMP_Text)getTextField("Reward")).text = Services.TranslationService.Translate("RewardPopup_TitleReward");
			((TMP_Text)getTextField("ButtonOkAnim/ButtonOk/Text")).text = Services.TranslationService.Translate("OK");
		}

		private void SetSlots()
		{
			// Fills the smaller of SlotsCount and rewards.Count: 2 rewards fill IconBonus0 and
			// IconBonus1, while 7 fill IconBonus0 to IconBonus4 and the rest are not shown.
			for (int i = 0; i < SlotsCount && rewards.Count > i; ++i)
			{
				getPlaceholder($"Container/IconBonus{i}").sprite = GetSprite(rewards[i]);
				((TMP_Text)getTextField($"Container/IconBonus{i}/Description")).text = "x" + rewards[i].quantity;
			}
		}

		private void Hide()
		{
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			disableButtons();
		}

		private void OnShowOut(GameObject go)
		{
			Services.EventService.PopupChanged(PopupType.NONE);
			this.Services.ViewService.CarView.HideBlend();
			this.Services.InputService.Activate();
			this.Services.PopupService.Hide(this);

			if (onClose != null)
			{
				onClose();
			}
		}

		private Sprite GetSprite(NamedReward reward)
		{
			// reward.type goes through EnumCaster.ToEnum with RewardType.NONE passed as the
			// default.
			return Services.SpriteFactoryService.GetRewardIcon(EnumCaster.ToEnum(reward.type, RewardType.NONE));
		}

		private int GetTrigger()
		{
			// Counts 1 to 4 have their own triggers; any other count, 0 or 5 and up, uses
			// FiveRewards, e.g. 7 rewards gives FiveRewards.
			switch (rewards.Count)
			{
				case 1:
					return AnimationHashes.OneReward;
				case 2:
					return AnimationHashes.TwoRewards;
				case 3:
					return AnimationHashes.ThreeRewards;
				case 4:
					return AnimationHashes.FourRewards;
				default:
					return AnimationHashes.FiveRewards;
			}
		}
	}
}
