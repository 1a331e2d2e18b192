/*
 * Promo pack banner shown inside the shop. It sits on the popup canvas and stays inactive until
 * Build, which shows the promo's texts, the pack's localized price, one icon slot per reward and a
 * live countdown. Build subscribes to the global promo timer; Destroy unsubscribes, destroys the
 * reward slots and deactivates the banner. The green button passes the pack chosen in Build to the
 * buy action from the owning window.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Welnevan.View
{
  public class PromoBanner : BaseGui,IPromoBanner
  {
    private readonly ICarServices Services;
    
    private readonly Transform Container;
    private readonly TextMeshProUGUI TimeLeftText;

    private Action<DiscountPack> OnBuyClick;

    public readonly List<Destroyable> Slots = new List<Destroyable>();

    private PromoProduct PromoProduct;
    private DiscountPack Pack;

    public GameObject Go
    {
      get { return go; }
    }

    public PromoBanner(ICarServices services)
      : base(services.AudioService)
    {
      Services = services;
      go = Services.PrefabFactoryService.Create("PromotionStarterPack");
      go.transform.SetParent(Services.LayerService.GetPopupCanvas(), false);
      Container = getChild("Countainer");
      TimeLeftText = getTextField("Timer");
      AddListeners();
      go.SetActive(false);
    }
    
    public void Build(PromoProduct promoProduct, Action<DiscountPack> onBuyClick)
    {
      // Clears a SHOW_OUT trigger that may be left over from an earlier Hide, so the banner does
      // not start hiding again as soon as it is shown.
      go.GetComponent<Animator>().ResetTrigger(AnimationHashes.SHOW_OUT);
      OnBuyClick = onBuyClick;
      PromoProduct = promoProduct;

      // The pack is looked up from the promo's discountPack and is used for the price, the reward
      // slots and the buy callback.
      Pack = Services.DiscountsService.GetDiscountPack(promoProduct.discountPack);
      Services.PromoService.GlobalPromoManager.OnPromoTimeChanged += OnPromoTimeChanged;
      SetupGo();
      CreateSlots();
      enableButtons();
      go.SetActive(true);
    }

    public void Hide()
    {
      // A banner that was never built is inactive, so this does nothing for it.
      if (go.activeSelf)
      {
        go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
      }
    }

    public override void Destroy()
    {
      Services.PromoService.GlobalPromoManager.OnPromoTimeChanged -= OnPromoTimeChanged;
      for (int i = 0; i < Slots.Count; i++)
      {
        Slots[i].Destroy();
      }
      Slots.Clear();
      go.SetActive(false);
    }

    public void DisableButtons()
    {
      disableButtons();
    }

    public void EnableButtons()
    {
      enableButtons();
    }

    private void SetupGo()
    {
      getTextField("PurpleArrow/Text").text = Services.TranslationService.Translate(PromoProduct.titleText);
      getTextField("TextTimer").text = Services.TranslationService.Translate("PromotionPopup_CountdownText");
      getTextField("TextPrice").text = PromoProduct.discountText;
      getTextField("TextPromotion").text = Services.TranslationService.Translate("PromotionPopup_RabatText");

      getTextField("GreenButtonAnim/GreenButton/Price").text = Services.IapService.GetLocalizedPrice(Pack);

      // Infinite promos have no end, so both the timer label and the countdown are hidden.
      getChild("TextTimer").gameObject.SetActive(!PromoProduct.IsInfinite());
      getChild("Timer").gameObject.SetActive(!PromoProduct.IsInfinite());

      enableButtons();
    }

    private void CreateSlots()
    {
      List<Reward> rewards = Services.DiscountsService.GetPackRewards(Pack);
      for (int i = 0; i < rewards.Count; i++)
      {
        AddSlot(rewards[i]);
      }
    }

    private void AddSlot(Reward reward)
    {
      OldPromotionSlot slot = new PromotionIconPackSlot(Services, reward);
      slot.Initialize();
      slot.Go.transform.SetParent(Container, false);
      Slots.Add(slot);
    }

    private void AddListeners()
    {
      addOnClickEvent("GreenButtonAnim/GreenButton", OnBuyClicked);
    }

    private void OnBuyClicked()
    {
      OnBuyClick(Pack);
    }

    private void OnPromoTimeChanged(long value)
    {
      // value is the time left in milliseconds; 90000, for example, becomes a TimeSpan of 1 minute
      // 30 seconds before HumanizeBig formats it.
      TimeLeftText.text = TimeSpanExtension.HumanizeBig(TimeSpan.FromMilliseconds(value));
    }
  }
}
