/*
 * Attaches tutorial behaviour when its own condition holds; it returns nothing.
 */
namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry
{
	public interface ITutorialBehaviourAttacher
	{
		void AttachIfShould();
	}
}
