/*
 * Shows a pooled shop slot that advertises inviting friends, with the per-invite reward from the
 * branch settings as its counter. Clicking logs the invite-window event and calls the action given
 * to Setup, so Setup must run before the first click or the call fails on a null delegate.
 */
using Welnevan.Controller.Services;
using System;
using UnityEngine;

namespace Welnevan.View
{
    public class PaymentFriendRequestSlot : BaseGui, IPaymentElement
    {
        public static readonly string Gui = "NewPaymentsSlot_FriendsRequest";

        private readonly ICarServices Services;

        /// <summary>
        /// Null until Setup is called; ShowInviteFriends invokes it without a check.
        /// </summary>
        private Action onCilck;

        public GameObject Go { get { return go; } }

        public PaymentFriendRequestSlot(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = Services.PoolService.GetObject(Gui, true);

            SetupGo();
        }

        public void Setup(Action inviteFriend)
        {
            onCilck = inviteFriend;
        }

        public void DisableButtons()
        {
            disableButtons();
        }

        public void EnableButtons()
        {
            enableButtons();
        }

        public override void Destroy()
        {
            // Listeners are removed before the object returns to the pool, so a reused object does
            // not call back into this slot.
            RemoveListeners();

            Services.PoolService.SetObject(go);
        }

        private void SetupGo()
        {
            addOnClickEvent(ShowInviteFriends);

            getTextField("ButtonBuy/Text").text = Services.TranslationService.Translate("PaymentSlotFriend_Btn");
            getTextField("BadgeBlue/Text").text = Services.TranslationService.Translate("PaymentSlotFriend_Ribbon");
            getTextField("Counter").text = Services.SettingsService.GetBranchObject().rewardPerInvite.ToString();

            enableButtons();
        }

        private void ShowInviteFriends()
        {
            Services.DataStoreService.Action(0, "InviteWindowOpened", "Shop");
            Services.AnalyticsService.DesignEvent("InviteWindowOpened", "Shop");
            onCilck();
        }
    }
}
