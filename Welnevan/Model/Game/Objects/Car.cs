/*
 * Describes a car's name, asset and color. The asset constructors can also take a BoostType, which
 * is kept in type and marked StringifyIgnore.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class Car : CarStaticData
	{
		public string name;

		public string asset;

		public FieldColor color;

		[StringifyIgnore]
		public BoostType type;

		public string Name
		{
			get { return name; }
		}

		public string Asset
		{
			get { return asset; }
		}

		public FieldColor Color
		{
			get { return color; }
		}

		public Car()
		{
		}

		public Car(string asset)
		{
			this.asset = asset;
		}

		public Car(string asset, BoostType type)
		{
			this.asset = asset;
			this.type  = type;
		}
	}
}
