/*
 * Gates games on fuel through Services.Fuel. It checks for fuel, spends fuel on each start and
 * opens the no-fuel popup with the start and failure callbacks. Quitting has no effect.
 */
namespace Welnevan.Controller.Services.PlayService
{
    public class FuelResourceController : IResourceController
    {
        private readonly ICarServices Services;

        public FuelResourceController(ICarServices services)
        {
            Services = services;
        }

        public bool HasEnough()
        {
            return Services.Fuel.HasFuel();
        }

        public void Use()
        {
            Services.Fuel.UseFuel();
        }

        public void ShowNoResource(System.Action onSuccess, System.Action onFail)
        {
            Services.PopupService.ShowNoFuel(onSuccess, onFail);
        }

        public void OnGameQuit()
        {
        }
    }
}
