/*
 * Declares the base view contract: a destroyable object that exposes its GameObject.
 */
using UnityEngine;

namespace Welnevan.View
{
    public interface IView : Destroyable
    {
        GameObject GO { get; }
    }
}
