/*
 * Extends a named, showable element with a screen position and a forced show.
 */
using UnityEngine;


namespace Welnevan.View.Elements
{
    public interface IKeyIcon : ICarViewElement
    {
        Vector2 Position { get; }
        void ForceShow();
    }
}
