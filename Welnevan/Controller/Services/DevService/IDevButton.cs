/*
 * A dev button with a title and an action to run.
 */
namespace Welnevan.Controller.Services.DevService
{
	public interface IDevButton
	{
		void Action();
		string Title();
	}
}
