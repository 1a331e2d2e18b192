/*
 * Counters and timestamps for a player's coins, lives, refills, free spins and fuel. moneySpend is
 * a decimal, which keeps currency amounts exact.
 */
using System;

namespace Welnevan.Model.Player
{
    public class GamerStats
    {
        public int coins;
        public int lifes;
        public long lastRefillTime;
        public long lastFreeSpinTime;
        public int freeSpinsInRow;
        public Decimal moneySpend;
        public long firstLogin;
        public long lastFuelTime;
        public int fuels;
    }
}
