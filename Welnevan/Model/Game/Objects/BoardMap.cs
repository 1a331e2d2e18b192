/*
 * Describes a map section by name, position, size and asset; the full constructor passes its id to
 * the base class.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class BoardMap : CarStaticData
    {
        public string name;
        public int position;
        public int size;
        public string asset;

		public BoardMap()
		{
		}
		
		public BoardMap(int id, string name, int position, int size, string asset): base(id)
		{
			this.name = name;
			this.position = position;
			this.size = size;
			this.asset = asset;
		}
    }
}
