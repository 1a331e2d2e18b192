/*
 * Pooled shop slot view for one boost pack. The constructor takes a slot object from the pool,
 * fills its counter, icon, price and button text from the pack, and routes any click back to the
 * caller with that pack. Destroy removes the listeners and returns the object to the pool.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Model.Game.Objects;
using UnityEngine.UI;

namespace Welnevan.View
{
    public class BoostSlot : BaseGui
    {
        private readonly ICarServices Services;
        private readonly BoostPack Pack;
        private readonly Action<BoostPack> OnBuyClick;

        public BoostSlot(ICarServices services, BoostPack pack, Action<BoostPack> onBuyClick) : base(services.AudioService) {
            Services = services;
            go = Services.PoolService.GetObject("View/Boost/BuyBoostSlot");
            Pack = pack;
            OnBuyClick = onBuyClick;
            SetupGo();
        }

        public UnityEngine.GameObject Go
        {
            get { return go; }
        }

        public void DisableButtons() {
            disableButtons();
        }

        public override void Destroy() {
            RemoveListeners();
            Services.PoolService.SetObject(go);
        }

        private void SetupGo() {
            addOnClickEvent(Clicked);
            getChild("Counter").GetComponent<Text>().text = Pack.quantity.ToString();
            // The asset name is used without its ".png" suffix as the sprite key, e.g. an asset
            // named x.png is looked up as x.
            getChild("Icon").GetComponent<Image>().sprite = Services.SpriteFactoryService.GetDynamic(Pack.asset.Replace(".png", string.Empty));
            getTextField("ButtonBuy/Counter").text = Pack.cost.ToString();
			getTextField("ButtonBuy/Text").text = Services.TranslationService.Translate("BuyBoostPopup_Button");
            enableButtons();
        }

        private void Clicked() {
            // The pack is captured at construction, so the callback always receives the pack this
            // slot shows.
            OnBuyClick(Pack);
        }
    }
}
