/*
 * Destroyable avatar moved to a position over a scroll duration, with a completion callback.
 */
using System;
using UnityEngine;

namespace Welnevan.View
{
    public interface IMapAvatar : Destroyable
    {
        GameObject Go { get; }

        void MoveTo(Vector3 position, float scrollDuration, Action onComplete);
    }
}
