/*
 * Holds per-seed difficulty statistics for a board as three parallel lists, and can return them
 * joined and sorted by average.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Static;
using UnityEngine;

namespace Welnevan.Model.Game.Objects
{
	public class BoardDifficulty : CarStaticData
	{
		public int boardId;
		public int expected;
		public List<String> seed;
		public List<double> average;
		public List<int> minimum;

		public List<SeedDificulty> GetSortedByAvg()
		{
			List<SeedDificulty> result = new List<SeedDificulty>();

			// The seed list drives the loop, so average and minimum need at least as many entries;
			// otherwise indexing throws.
			for (int i = 0; i < seed.Count; i++)
			{
				result.Add(new SeedDificulty(seed[i], average[i], minimum[i]));
			}

			// Sorts in ascending order: averages 2.5 and 1.0 come out as 1.0 then 2.5. Seeds with
			// equal averages may come out in any order.
			result.Sort(delegate(SeedDificulty p, SeedDificulty q)
			{
				return p.average.CompareTo(q.average);
			});

			return result;
		}
	}
	
	public class SeedDificulty
	{
		public string seed;
		public double average;
		public int minimum;

		public SeedDificulty(string seed, double average, int minimum)
		{
			this.seed    = seed;
			this.average = average;
			this.minimum = minimum;
		}
	}
}
