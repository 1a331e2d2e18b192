/*
 * Map load states, the type of IMap.State, valued 0 to 3 from UNLOADED through INTERUPTED to
 * LOADED.
 */
namespace Welnevan.Model
{
	public enum MapState
	{
		UNLOADED,
		LOADING,
		INTERUPTED,
		LOADED
	}
}
