/*
 * Coin shop window built from a fixed set of five elements: a special and a default promo box,
 * then three pack slots. All five are created once in the constructor and placed under
 * MainWindow/Container. Each time the window opens, boxes are filled from the pricelist products
 * and slots from the product packs, each list sorted by position. Enabling, disabling and
 * destroying buttons is passed on to every element.
 */
using System.Collections.Generic;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using UnityEngine;
using Welnevan.Model.Game.Objects;
using System;
using UnityEngine.UI;

namespace Welnevan.View
{
  public class SecPaymentsPopup : PaymentsPopup
  {
    public override string GUI { get { return "PaymentsScreen"; } }
    protected override string CloseButton { get { return "MainWindow/ButtonCloseAnim/ButtonClose"; } }
    protected override string HideAnimation { get { return "UniversalScreenShowOut"; } }

    private readonly Transform Container;
    public readonly List<IPaymentElement> Elements = new List<IPaymentElement>();
    public readonly List<SecPaymentsSlot> Slots = new List<SecPaymentsSlot>();
    public readonly List<PaymentsBigBox> Boxes = new List<PaymentsBigBox>();

    public SecPaymentsPopup(ICarServices services) : base(services)
    {
      // Container must be set before PreCreateElements, which places every element under it.
      Container = getChild("MainWindow/Container");
      PreCreateElements();
    }

    protected override void OnShow()
    {
      SetupBoxes();
      SetupSlots();
      enableButtons();
    }

    public override void Destroy()
    {
      base.Destroy();
      for (int i = 0; i < Elements.Count; i++)
        Elements[i].Destroy();
    }

    protected override void disableButtons()
    {
      base.disableButtons();
      for (int i = 0; i < Elements.Count; i++)
        Elements[i].DisableButtons();
    }

    protected override void enableButtons()
    {
      base.enableButtons();
      for (int i = 0; i < Elements.Count; i++)
        Elements[i].EnableButtons();
    }

    private void SetupBoxes()
    {
      var pricelistProducts = Services.SettingsService.GetPricelistProducts();
      pricelistProducts.Sort((x,y)=>x.position.CompareTo(y.position));
      // Fills only as many boxes as both lists allow; with a single pricelist product, only the
      // special box is built.
      for (int i = 0; i < pricelistProducts.Count && i < Boxes.Count; i++)
      {
        Boxes[i].Build(pricelistProducts[i]);
      }
    }

    private void SetupSlots()
    {
      // Sorts a copy, so the settings' product list keeps its order; with five packs and three
      // slots, only the three lowest positions are shown.
      List<ExchangePack> packs = new List<ExchangePack>(Services.SettingsService.Content.Product);
      packs.Sort((x, y) => x.position.CompareTo(y.position));
      for (int i = 0; i < packs.Count && i < Slots.Count; i++)
      {
        Slots[i].Build(packs[i]);
      }
    }

    protected override void OnHide()
    {
    }

    private void PreCreateElements()
    {
      // Boxes use the promo purchase path and slots the regular one; the box order matters because
      // SetupBoxes pairs Boxes with sorted products by index.
      AddBox(new SpecialPaymentsBigBox(Services, OnPromoBuyClick));
      AddBox(new DefaultPaymentsBigBox(Services, OnPromoBuyClick));
      AddSlot(new SecPaymentsSlot(Services, OnBuyClick));
      AddSlot(new SecPaymentsSlot(Services, OnBuyClick));
      AddSlot(new SecPaymentsSlot(Services, OnBuyClick));
    }

    private void AddBox(PaymentsBigBox promoBox)
    {
      Elements.Add(promoBox);
      Boxes.Add(promoBox);
      promoBox.Go.transform.SetParent(Container, false);
    }

    private void AddSlot(SecPaymentsSlot slot)
    {
      Elements.Add(slot);
      Slots.Add(slot);
      slot.Go.transform.SetParent(Container, false);
    }
  }
}
