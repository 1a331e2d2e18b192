/*
 * Older coin shop layout that creates its slots on each opening instead of reusing a fixed set.
 * OnShow adds a friend-invite slot first, then one slot per product pack in position order, and
 * builds the promo banner when the global promo product is marked for the price list. Inviting a
 * friend closes the window with FriendsInvite. After the hide animation the invite popup opens,
 * and closing it reopens this shop with the same source and actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welnevan.Controller;
using Welnevan.Controller.Services.FriendService;
using Welnevan.Controller.Services.IapService;
using Welnevan.Model.Game.Objects;
using Welnevan.Controller.Services;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welnevan.View
{
  public class FirstPaymentsPopup : PaymentsPopup
  {
    /// <summary>
    /// Number of OldPaymentsSlot objects taken from the pool in PreCreateSlots.
    /// </summary>
    public const int preCreatedPaymentsSlotsCount = 6;

    public override string GUI { get { return "OldPaymentsScreen"; } }
    protected override string CloseButton { get { return "MainWindow/ButtonCloseAnim/ButtonClose"; } }
    protected override string HideAnimation { get { return "UniversalScreenShowOut"; } }

    private readonly Transform Container;
    public readonly List<IPaymentElement> Slots = new List<IPaymentElement>();

    public IPromoBanner Banner;


    private List<ExchangePack> packs;

    public FirstPaymentsPopup(ICarServices services) : base(services)
    {
      Container = getChild("MainWindow/SlotsBG/Container");
      Banner = new PromoBanner(Services);
      PreCreateSlots();

      getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("PaymentsPopup_Title");
    }

    protected override void OnShow()
    {
      CreateSlots();
      BuildStarterPackIfShould();
      enableButtons();
    }

    public override void Destroy()
    {
      base.Destroy();
      for (int i = 0; i < Slots.Count; i++)
        Slots[i].Destroy();
      Slots.Clear();
      Banner.Destroy();
    }

    protected override void disableButtons()
    {
      base.disableButtons();
      for (int i = 0; i < Slots.Count; i++)
        Slots[i].DisableButtons();
      Banner.DisableButtons();
    }

    protected override void enableButtons()
    {
      base.enableButtons();
      for (int i = 0; i < Slots.Count; i++)
        Slots[i].EnableButtons();
      Banner.EnableButtons();
    }

    private void CreateSlots()
    {
      AddFriendRequestSlot();
      packs = new List<ExchangePack>(Services.SettingsService.Content.Product);
      packs.Sort((x, y) => x.position.CompareTo(y.position));
      for (int i = 0; i < packs.Count; i++)
      {
        AddSlot(packs[i]);
      }
    }

    private void AddFriendRequestSlot()
    {
      var friendRequestSlot = new PaymentFriendRequestSlot(Services);
      friendRequestSlot.Go.transform.SetParent(Container, false);
      friendRequestSlot.Setup(InviteFriend);
      Slots.Add(friendRequestSlot);
    }

    private void InviteFriend()
    {
      disableButtons();
      closeState = PaymentsCloseState.FriendsInvite;
      Hide();
    }

    private void AddSlot(ExchangePack exchangePack)
    {
      // The index is the current slot count. With the friend slot at 0 and four packs, the packs
      // get indices 1 to 4, and only the fourth, where 4 equals packs.Count, is flagged last. This
      // relies on Slots holding only the friend slot when packs are added.
      var slot = new FirstPaymentsSlot(Services, exchangePack, Slots.Count, Slots.Count == packs.Count, OnBuyClick);
      slot.Go.transform.SetParent(Container, false);
      Slots.Add(slot);
    }

    protected override void OnHide()
    {
      Banner.Hide();
    }

    protected override void OnShowOut(GameObject obj)
    {
      // The base runs first and hides the window; it has no FriendsInvite branch, so in that case
      // it neither restores input nor calls OnFail.
      base.OnShowOut(obj);
      if (closeState == PaymentsCloseState.FriendsInvite)
      {
        Services.PopupService.ShowInviteFriends(()=>Services.PopupService.ShowPayments(Source, OnSuccess, OnFail));
        Services.AnalyticsService.Helper.OpenBranchIOWindow("shop_window");
        Services.AnalyticsService.Helper.ShopWindowEvent("branch_io_invite");
      }
    }

    private void PreCreateSlots()
    {
      // Takes six slot objects and one friend-request object from the pool, then hands all seven
      // back, so they exist before the first opening.
      List<GameObject> cache = new List<GameObject>();
      for (int i = 0; i < preCreatedPaymentsSlotsCount; i++)
      {
        cache.Add(Services.PoolService.GetObject("OldPaymentsSlot"));
      }
      cache.Add(Services.PoolService.GetObject("NewPaymentsSlot_FriendsRequest"));
      for (int i = 0; i < cache.Count; i++)
      {
        Services.PoolService.SetObject(cache[i]);
      }
      cache.Clear();
    }

    private void BuildStarterPackIfShould()
    {
      var promoProduct = Services.PromoService.GlobalPromoManager.PromoProduct;
      if (promoProduct != null)
      {
        // Builds the banner only when a promo product exists and is marked showInPriceList;
        // otherwise it stays inactive, and its Hide does nothing.
        if (promoProduct.showInPriceList)
        {
          Banner.Build(promoProduct, OnPromoBuyClick);
        }
      }
    }
  }
}
