/*
 * Records one purchase with its date, its price in USD and the pack type. The only constructor
 * requires all three.
 */
namespace Welnevan.Model.Player
{
    public class PaymentHistory 
    {
        public long paymentDate;
        public decimal priceUsd;
        public string type;
        public PaymentHistory(long date, decimal price, string packType)
        {
            this.paymentDate = date;
            this.priceUsd = price;
            this.type = packType;
        }
    }
}
