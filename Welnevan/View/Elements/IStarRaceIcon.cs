/*
 * Declares a named element that exposes its position and shows a star count given as text.
 */
using UnityEngine;

namespace Welnevan.View.Elements
{
    public interface IStarRaceIcon : ICarViewElement
    {
        Vector2 Position { get; }
        void SetStarCount(string value);
    }
}
