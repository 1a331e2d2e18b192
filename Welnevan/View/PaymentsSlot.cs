/*
 * One coin-pack entry in the shop. It wraps a PaymentsSlot prefab, shows a pack's quantity, icon
 * and localized price, and on click passes that pack to the callback from its owning window. The
 * click handler is registered once in the constructor, while Build can be called again to show
 * another pack.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using UnityEngine.Events;

namespace Welnevan.View
{
  public class SecPaymentsSlot : BaseGui, IPaymentElement
  {
    private readonly ICarServices Services;
    private readonly Action<ExchangePack> OnBuyClick;

    public ExchangePack Pack;

    public GameObject Go
    {
      get { return go; }
    }

    public SecPaymentsSlot(ICarServices services, Action<ExchangePack> onBuyClick)
      : base(services.AudioService)
    {
      Services = services;
      go = Services.PrefabFactoryService.Create("PaymentsSlot");
      OnBuyClick = onBuyClick;
      addOnClickEvent(OnClick);
    }

    public BaseGui Build(ExchangePack pack)
    {
      Pack = pack;
      SetupGo();
      go.SetActive(true);
      return this;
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
      // Only deactivates the object, so a later Build can show it again.
      go.SetActive(false);
    }

    private void SetupGo()
    {
      getTextField("Counter").text = Pack.quantity.ToString();
      // The asset name without ".png" is the sprite key, e.g. "coins.png" becomes "coins".
      getPlaceholder("Icon").sprite = Services.SpriteFactoryService.GetDynamic(Pack.asset.Replace(".png", ""));
      getTextField("ButtonBuy/Text").text = Services.IapService.GetLocalizedPrice(Pack);
      enableButtons();
    }

    private void OnClick()
    {
      OnBuyClick(Pack);
    }
  }
}
