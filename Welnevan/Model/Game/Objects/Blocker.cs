/*
 * Describes a blocker's name, size and asset; the properties expose these read-only, while the
 * public fields stay writable.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class Blocker : CarStaticData
	{
		public string name;
		public int    width;
		public int    height;
		public string asset;

		public string Name
		{
			get { return name; }
		}

		public int Width
		{
			get { return width; }
		}

		public int Height
		{
			get { return height; }
		}

		public string Asset
		{
			get { return asset; }
		}
	}
}
