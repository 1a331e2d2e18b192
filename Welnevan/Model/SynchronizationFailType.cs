/*
 * Synchronization failure kinds with explicit values 0 to 3, where NONE is 0.
 */
namespace Welnevan.Model
{
	public enum SynchronizationFailType
	{
		NONE = 0,
		VERSION_DOWNLOAD_FAIL = 1,
		GAMESTATE_SYNCHRO_FAIL = 2,
		GAMESTATE_SYNCHRO_FAIL_TOKEN_EXPIRED = 3
	}
}
