/*
 * Gates a consumable resource: checks for enough, uses it, prompts with success and fail callbacks
 * when short, and handles quitting.
 */
namespace Welnevan.Controller.Services.PlayService
{
	public interface IResourceController
	{
		bool HasEnough();
		void Use();
		void ShowNoResource(System.Action onSuccess, System.Action onFail);
		void OnGameQuit();
	}
}
