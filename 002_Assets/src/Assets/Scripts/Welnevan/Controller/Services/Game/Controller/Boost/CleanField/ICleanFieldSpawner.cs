using System;

namespace Welnevan.Controller.Services.Game.Controller.Boost.CleanField
{
    public interface ICleanFieldSpawner
    {
        void Spawn(Utils.Point point, Action onDone);
    }
}
