/*
 * Declares Start and Conquered, which take the Happening, and a parameterless Win.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    public interface IHappeningFunnel
    {
        void Start(Happening happening);
        void Win();
        void Conquered(Happening happening);
    }
}
