/*
 * Triggers a back action and turns back handling on or off.
 */
namespace Welnevan.Controller.Services.BackService
{
	public interface IBackService
	{
		void Back ();
		void SetEnabled (bool isEnabled);
	}
}
