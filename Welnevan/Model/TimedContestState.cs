/*
 * Contest stages Qualification, Qualified, Compete and Completed, with implicit values 0 to 3.
 */
namespace Welnevan.Model
{
	public enum TimedContestState
	{
		Qualification,
		Qualified,
		Compete,
		Completed
	}
}
