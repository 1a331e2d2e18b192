/*
 * Shows one exchange pack as a pooled shop slot. The constructor takes an object from the pool and
 * fills the icon, count, localized price and badges from the pack. It wires the whole slot as a
 * button that hands the pack to the caller's callback. Destroy removes the listeners and gives the
 * object back to the pool, so the slot must not be used afterwards.
 */
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
    public class FirstPaymentsSlot : BaseGui, IPaymentElement
    {
        public static readonly string GUI = "OldPaymentsSlot";

        private readonly ICarServices Services;
        private readonly ExchangePack Pack;

        private readonly int SlotIndex;
        private readonly bool LastSlot;

        private readonly Action<ExchangePack> OnBuyClick;

        public GameObject Go { get { return go; } }

        public FirstPaymentsSlot(ICarServices services, ExchangePack pack, int slotIndex, bool isLastSlot, Action<ExchangePack> onBuyClick) : base(services.AudioService)
        {
            Services = services;
            go = Services.PoolService.GetObject(GUI, true);

            Pack = pack;

            SlotIndex = slotIndex;
            LastSlot = isLastSlot;
            OnBuyClick = onBuyClick;

            SetupGo();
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
            RemoveListeners();

            Services.PoolService.SetObject(go);
        }

        private void SetupGo()
        {
            addOnClickEvent(OnClick);

            // Only the slot at index 2 gets the violet badge, and only the caller's isLastSlot
            // flag drives the red one; the heart badge is always hidden.
            getChild("BadgeViolet").gameObject.SetActive(IsPopular());
            getChild("BadgeRed").gameObject.SetActive(LastSlot);
            getChild("BadgeHeart").gameObject.SetActive(false);

            getTextField("Counter").text = Pack.quantity.ToString();
            // The sprite key is the asset name with every .png removed, e.g. an asset of gold.png
            // looks up gold.
            getPlaceholder("Icon").sprite = Services.SpriteFactoryService.GetDynamic(Pack.asset.Replace(".png", ""));
            getTextField("ButtonBuy/Text").text = Services.IapService.GetLocalizedPrice(Pack);
            getTextField("BadgeViolet/Text").text = Services.TranslationService.Translate("PaymentsPopup_ButtonPopular");
            getTextField("BadgeRed/Text").text = Services.TranslationService.Translate("PaymentsPopup_ButtonBestValue");

            enableButtons();
        }

        private void OnClick()
        {
            OnBuyClick(Pack);
        }

        private bool IsPopular()
        {
            return SlotIndex == 2;
        }
    }
}
