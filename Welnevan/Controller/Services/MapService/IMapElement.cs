/*
 * An object placed on the map with a type and map index that can be shown, hidden, or moved to a
 * position with a completion callback.
 */
using System;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.MapService
{
    public interface IMapElement
    {
        MapElementType Type { get; }

        int MapIndex { get; }

        void Show();

        void Hide();

        void AnimateTo(Vector3 position, Action onComplete);
    }
}
