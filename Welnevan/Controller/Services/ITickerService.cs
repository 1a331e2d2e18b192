/*
 * Declares adding and removing actions, and a Tick call to drive them.
 */
using System;

namespace Welnevan.Controller.Services
{
    public interface ITickerService
    {
        void AddAction(Action action);
        void RemoveAction(Action action);
        void Tick();
    }
}
