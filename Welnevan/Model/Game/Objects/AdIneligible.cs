/*
 * A static data entry that carries a single code string.
 */
namespace Welnevan.Model.Game.Objects
{
	public class AdIneligible : StaticData
	{
		public string code;
	}
}
