/*
 * Shows the reward won from a spin and closes it through an exit animation. The constructor builds
 * the prefab once and wires the OK button and the exit-animation callback. Build fills in the
 * result for each showing, blocks input and raises the spin popup state. Pressing OK, or using the
 * back action, starts the exit animation. OnShowOut then restores the popup state, blend and
 * input, hides the popup and calls onClose.
 */
using System;
using UnityEngine;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;

namespace Welnevan.View
{
    public class SpinRewardPopup : BaseGui, IBaseCarPopup
    {
        public static string GUI = "YourReward";

        private readonly ICarServices Services;

        private SpinResult result;

        private SpinReward reward;

        private Action onClose;

        public GameObject GO
        {
            get { return go; }
        }

        public SpinRewardPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);
            AddListeners();
        }

        public void Back()
        {
            // Back goes through the OK button's click, so it takes the same close path.
            InvokeClick("ButtonOkAnim/ButtonOk");
        }

        public SpinRewardPopup Build(SpinResult result, SpinReward reward, Action onClose)
        {
            this.result = result;
            this.reward = reward;
            this.onClose = onClose;

            Services.InputService.Deactivate();

            Services.EventService.PopupChanged(PopupType.SPIN);
            // The blend shown here is hidden again in OnShowOut.
            Services.ViewService.CarView.ShowBlend(0.8f, 0.0f, 0.0f, 0.0f);

            SetTexts();
            getPlaceholder("IconBonus").sprite = GetSprite();
            enableButtons();
            return this;
        }

        public override void Destroy()
        {

        }

        private void AddListeners()
        {
            addOnClickEvent("ButtonOkAnim/ButtonOk", Hide);
            // Uses the FxComponent already on the prefab or adds one, so the exit callback can
            // always be registered.
            var fx = go.GetComponent<FxComponent>() ?? go.AddComponent<FxComponent>();
            fx.SetCallback("YourRewardShowOut", OnShowOut, 0.95f);
        }

        private void SetTexts()
        {
            (getTextField("Your") as TMPro.TMP_Text).text = Services.TranslationService.Translate("RewardPopup_TitleYour");
            (getTextField("Reward") as TMPro.TMP_Text).text = Services.TranslationService.Translate("RewardPopup_TitleReward");
            (getTextField("ButtonOkAnim/ButtonOk/Text") as TMPro.TMP_Text).text = Services.TranslationService.Translate("RewardPopup_Button");
            (getTextField("Description1") as TMPro.TMP_Text).text = GetCountText();
        }

        private Sprite GetSprite()
        {
            return Services.SpriteFactoryService.GetRewardIcon(reward.type.ToEnum(RewardType.NONE));
        }

        private void Hide()
        {
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            // Buttons are disabled so further taps can't trigger the exit again while it plays.
            disableButtons();
        }

        private void OnShowOut(GameObject obj)
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();

            Services.InputService.Activate();
            Services.PopupService.Hide(this);

            // onClose is optional; it runs last, after input is active again and the popup is
            // hidden.
            if (onClose != null)
            {
                onClose();
            }
        }

        private string GetCountText()
        {
            // Jackpot rewards of any size show no count text.
            if (reward.Type == RewardType.SMALL_JACKPOT || 
                reward.Type == RewardType.JACKPOT || 
                reward.Type == RewardType.MEDIUM_JACKPOT)
            {
                return "";
            }
            // A Bonus result doubles the shown quantity. For example, a quantity of 3 shows "x6"
            // on Bonus and "x3" otherwise.
            return "x" + (result == SpinResult.Bonus ? reward.quantity * 2 : reward.quantity);
        }
    }
}
