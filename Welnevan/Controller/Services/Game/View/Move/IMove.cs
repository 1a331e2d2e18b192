/*
 * Moves a field's GameObject on the grid. Init binds the object and its start point,
 * ChangeGameObject swaps the object, and Move goes to a new point with a callback.
 */
using System;
using UnityEngine;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.Game.View.Move
{
    public interface IMove
    {
        void Init(GameObject gameObject, Point position);

        void ChangeGameObject(GameObject gameObject);

        void Move(Point position, Action onComplete);

        void Destroy();
    }
}
