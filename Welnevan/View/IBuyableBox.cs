/*
 * Buyable item that answers CanBuy and carries out Buy.
 */
namespace Welnevan.View
{
    public interface IBuyableBox
    {
        bool CanBuy();

        void Buy();
    }
}
