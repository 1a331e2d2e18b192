/*
 * Declares a spawn callback that takes the spawned field model and a final Point.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller.Boost.PoliceCar
{
    public interface IPoliceSpawner
    {
        void OnSpawn(IFieldModel fieldModel, Point finalPoint);
    }
}
