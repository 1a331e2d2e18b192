/*
 * Spawns a tutorial window when its condition holds, taking an onFinish callback.
 */
namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry
{
	public interface ITutorialWindowSpawner
	{
		void SpawnIfShould(System.Action onFinish);
	}
}
