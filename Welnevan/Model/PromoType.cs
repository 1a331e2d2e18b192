/*
 * Promo kinds Global and LevelLost, with implicit values 0 and 1.
 */
namespace Welnevan.Model
{
    public enum PromoType
    {
        Global,
        LevelLost
    }
}
