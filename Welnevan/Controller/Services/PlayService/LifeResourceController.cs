/*
 * Gates games on lives through LifeService. HasEnough checks for a life, Use spends one when the
 * game view is built, and ShowNoResource opens the no-lives popup with the start and failure
 * callbacks. On quit it asks LifeService to refresh its refill.
 */
namespace Welnevan.Controller.Services.PlayService
{
    public class LifeResourceController : IResourceController
    {
        private readonly ICarServices Services;

        public LifeResourceController(ICarServices services)
        {
            Services = services;
        }

        public bool HasEnough()
        {
            return Services.LifeService.HasLife();
        }

        public void Use()
        {
            Services.LifeService.UseLife();
        }

        public void ShowNoResource(System.Action onSuccess, System.Action onFail)
        {
            Services.PopupService.ShowNoLifes(onSuccess, onFail);
        }

        public void OnGameQuit()
        {
            Services.LifeService.RefreshRefill();
        }
    }
}
