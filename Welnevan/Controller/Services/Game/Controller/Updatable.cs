/*
 * Declares the Update(float deltaTime) contract that many services and controllers here extend.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public interface Updatable
    {
        void Update(float deltaTime);
    }
}
