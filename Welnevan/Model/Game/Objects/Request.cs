/*
 * A request type, given by an alias string and a lifeTime value.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class Request : CarStaticData
	{
		[MockFactoryType(typeof(REQUEST_TYPE))]
		public string alias;

		public long lifeTime;
	}
}
