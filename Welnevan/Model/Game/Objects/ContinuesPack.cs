/*
 * A continue pack with a name, cost and position; SortByPosition orders packs by ascending
 * position for List.Sort.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class ContinuesPack : CarStaticData
	{
		public string name;
		public int    cost;
		public int    position;

		public static int SortByPosition(ContinuesPack pack1, ContinuesPack pack2)
		{
			return pack1.position.CompareTo(pack2.position);
		}
	}
}
