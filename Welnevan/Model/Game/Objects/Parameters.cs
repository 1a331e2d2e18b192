/*
 * Holds game-wide tuning values: refill, spin and fuel settings, start coins, continue moves, life
 * and fuel limits, and review positions.
 */
using System.Collections.Generic;
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class Parameters : CarStaticData
	{
		public int fiveHitBonus;
		/// <summary>
		/// The field initializers give these defaults, which hold until the constructor or another
		/// writer replaces them. The constructor leaves the fuel fields, reviewPositions and
		/// rushMultiplier unchanged.
		/// </summary>
		public long refillDuration = 100000;
		public int maxLifes = 2;
		public int refillCost = 100;
		public int continuesMoves;
		public int startCoins;
		public long freeSpinDuration = 100000;
		public int spinCost = 50;
		public int boostUnlockBonus;
		public List<int> reviewPositions = new List<int>();
		public int suggestBoostMinFailCount;
		public int suggestBoostMovesLeft;
		public long fuelRefillDuration = 100000;
		public long eventIntroPopupInterval;
		public float mapOffset;
		public string placementId;
		public int refillFuelCost;
		public int refillFuel;
		public int maxFuels;

		public Parameters()
		{
		}

		public Parameters(int id, int fiveHitBonus, long refillDuration, int maxLifes, int refillCost,
			int continuesMoves, int startCoins, long freeSpinDelay, int spinCost)
			: base(id)
		{
			this.fiveHitBonus = fiveHitBonus;
			this.refillDuration = refillDuration;
			this.maxLifes = maxLifes;
			this.refillCost = refillCost;
			this.continuesMoves = continuesMoves;
			this.startCoins = startCoins;
			// The constructor stores its freeSpinDelay argument in freeSpinDuration.
			this.freeSpinDuration = freeSpinDelay;
			this.spinCost = spinCost;
		}

		public int rushMultiplier = 1;
	}
}
