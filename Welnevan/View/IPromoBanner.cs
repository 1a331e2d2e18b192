/*
 * Declares a destroyable promo banner built from a promo product and a buy callback that receives
 * a discount pack.
 */
using Welnevan.Model.Game.Objects;
using System;

namespace Welnevan.View
{
    public interface IPromoBanner : Destroyable
    {
        void Build(PromoProduct promoProduct, Action<DiscountPack> onBuyClick);
        void Hide();
        void DisableButtons();
        void EnableButtons();
    }
}
