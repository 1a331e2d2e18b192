/*
 * Promo popup layouts with implicit values, from None at 0 to Rainbow at 4.
 */
namespace Welnevan.Model
{
    public enum PromoPopupType
    {
        None,
        Horizontal,
        Vertical,
        Coin,
        Rainbow
    }
}
