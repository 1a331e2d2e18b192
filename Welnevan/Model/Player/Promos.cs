/*
 * Holds one PromoModel per promo, each with its id, start time and the last day number and count
 * used for that promo.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Player
{
    public class Promos
    {
        public List<PromoModel> values = new List<PromoModel>();
    }

    public class PromoModel
    {
        public int id;
        public long lastDayNumber;
        public int lastDayCount;
        public long startTime;
    }
}
