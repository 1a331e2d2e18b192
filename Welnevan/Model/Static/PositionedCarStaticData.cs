/*
 * Adds a public int position to the id inherited from CarStaticData.
 */
namespace Welnevan.Model.Static
{
	public class PositionedCarStaticData : CarStaticData
	{
		public int position;
	}
}
