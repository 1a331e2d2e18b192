/*
 * Declares a Destroyable cleaner that enqueues single Points or lists of them, plus an Activate
 * step.
 */
using System.Collections.Generic;
using Welnevan.Controller.Utils;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Boost.PoliceCar
{
    public interface IPoliceCleaner:Destroyable
    {
        void Activate();
        void Enqueue(Point position);
        void Enqueue(List<Point> positions);
    }
}
