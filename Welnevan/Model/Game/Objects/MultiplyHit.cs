/*
 * Names a hit multiplier with its position; the full constructor passes its id to the base class.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class MultiplyHit : CarStaticData
    {
        public string name;
        public int position;
        public float multiplier;

		public MultiplyHit()
		{
		}
		
		public MultiplyHit(int id, string name, int position, float multiplier): base(id)
		{
			this.name = name;
			this.position = position;
			this.multiplier = multiplier;
		}
    }
}
