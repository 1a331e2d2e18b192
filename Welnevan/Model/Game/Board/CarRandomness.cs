/*
 * Holds two CarRandom collections, one for the pool and one for the start; both begin empty rather
 * than null, so callers can add to them without a null check.
 */
using System.Collections.ObjectModel;
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Board
{
	public class CarRandomness : CarStaticData
	{
		private Collection<CarRandom> inPool = new Collection<CarRandom>();
		private Collection<CarRandom> atStart = new Collection<CarRandom>();

		public Collection<CarRandom> InPool
		{
			get { return inPool; }
			set { inPool = value; }
		}

		public Collection<CarRandom> AtStart
		{
			get { return atStart; }
			set { atStart = value; }
		}
	}
}
