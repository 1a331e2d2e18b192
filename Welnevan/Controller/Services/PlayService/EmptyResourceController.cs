/*
 * A resource gate that never blocks: HasEnough is always true, so RunIfCan never reaches
 * ShowNoResource, and using or quitting changes nothing. Happening games use it.
 */
namespace Welnevan.Controller.Services.PlayService
{
    public class EmptyResourceController : IResourceController
    {
        private readonly ICarServices Services;

        public EmptyResourceController(ICarServices services)
        {
            Services = services;
        }

        public bool HasEnough()
        {
            return true;
        }

        public void Use()
        {
        }

        public void ShowNoResource(System.Action onSuccess, System.Action onFail)
        {
        }

        public void OnGameQuit()
        {
        }
    }
}
