/*
 * Stop kinds None, SleepAttacher and BlockadeAttacher, with implicit values 0 to 2.
 */
namespace Welnevan.Model
{
	public enum StopState
	{
		None,
		SleepAttacher,
		BlockadeAttacher
	}
}
