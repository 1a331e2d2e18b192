/*
 * Shows one friend request as a pooled slot with an avatar, a translated description and one
 * accept button. The request type decides the texts and whether the button calls the popup's
 * SendReply or SendAccept. The popup then drives the request service and calls back into
 * EnableButtons, DisableButtons or Destroy.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Friend;
using Welnevan.Model.Social;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Welnevan.View
{
    public class MessageCenterSlot : BaseGui, IMessageCenterSlot
    {
        private readonly ICarServices Services;
        private readonly IRequestModel Model;
        private readonly IMessageCenterPopup Popup;

        /// <summary>
        /// Set by Destroy so that an avatar loading after the object has gone back to the pool is
        /// not written into it.
        /// </summary>
        private bool wasDestroyed;

        public GameObject Go { get { return go; } }

        public MessageCenterSlot(ICarServices services, IRequestModel model, IMessageCenterPopup popup)
            : base(services.AudioService)
        {
            Services = services;
            Model = model;
            Popup = popup;

            go = Services.PoolService.GetObject("MessageCenterSlot", true);

            SetupGo();
        }

        public override void Destroy()
        {
            wasDestroyed = true;
            RemoveListeners();

            Services.PoolService.SetObject(go);
        }

        private void SetupGo()
        {
            AddListeners();
            SetAvatar();
            SetTexts();
            enableButtons();
        }

        private void AddListeners()
        {
            // Heart asks get the send handler, and every other request type gets the accept
            // handler, both on the same button.
            if (Model.type == REQUEST_TYPE.HEART_ASK)
            {
                addOnClickEvent("ButtonAccept", OnButtonsSend);
            }
            else
            {
                addOnClickEvent("ButtonAccept", OnButtonsAccept);
            }
        }

        private void SetAvatar()
        {
            Friend friend = Services.FriendService.GetFriend(Model.FromPlayerId);

            // With no matching friend, no avatar is requested and the placeholder keeps whatever
            // sprite it already had.
            if (friend != null)
            {
                Services.AvatarService.Get(friend.url, OnAvatarLoaded, false);
            }
        }

        private void SetTexts()
        {
            // The sender's name fills the username parameter of the description text.
            getTextField("Description").text = Services.TranslationService.Translate(GetDescriptionLockit(), new Dictionary<string, object> { { "username", Model.FromPlayerName } });
            getTextField("ButtonAccept/Text").text = Services.TranslationService.Translate(GetButtonLockit());
        }

        private void OnAvatarLoaded(Sprite avatar)
        {
            if (!wasDestroyed)
            {
                getPlaceholder("AvatarMasl/Avatar").sprite = avatar;
            }
        }

        private string GetDescriptionLockit()
        {
            // Only HEART_ASK gets the ask texts; every other type shares the reply texts.
            if (Model.type == REQUEST_TYPE.HEART_ASK)
            {
                return "MessageCenterSlot_DescriptionHeartAsk";
            }

            return "MessageCenterSlot_DescriptionHeartReply";
        }

        private string GetButtonLockit()
        {
            if (Model.type == REQUEST_TYPE.HEART_ASK)
            {
                return "MessageCenterSlot_ButtonSend";
            }

            return "MessageCenterSlot_ButtonAccept";
        }

        private void OnButtonsSend()
        {
            // The slot disables its own button first; the popup then disables all slots until the
            // result comes back.
            disableButtons();

            Popup.SendReply(Model);
        }

        private void OnButtonsAccept()
        {
            disableButtons();

            Popup.SendAccept(Model);
        }

        public void DisableButtons()
        {
            disableButtons();
        }

        public void EnableButtons()
        {
            enableButtons();
        }
    }
}
