/*
 * Declares a button built from a promo product, with a hide notification.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
    public interface IPromoLevelLoseButton
    {
        void Build(PromoProduct product);
        void OnHide();
    }
}
