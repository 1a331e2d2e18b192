/*
 * Declares one conversion from a screen-space 2D delta to a single viewport float.
 */
using UnityEngine;

namespace Welnevan.View
{
    public interface IPositionProvider
    {
        float ScreenToViewport(Vector2 delta);
    }
}
