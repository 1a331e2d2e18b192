/*
 * Holds an integer id behind the Id property; subclasses can reach the protected field directly,
 * and it is 0 unless set.
 */
namespace Welnevan.Model.Static
{
	public class CarStaticData
	{
		public int Id
		{ 
			get { return this.id; }
			set { this.id = value;}
		}

		public CarStaticData()
		{
		}

		public CarStaticData(int id)
		{
			this.id = id;
		}

		protected int id;

	}
}
