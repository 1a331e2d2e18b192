/*
 * Holds the state shared by movement strategies: the object being moved, its running tween and the
 * last grid cell. Init must run before any move so that go and the starting cell are set.
 */
using Welnevan.Controller.Utils;
using Welnevan.Controller.Services.TweenService;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View.Move
{
    public class BaseMove
    {
        protected readonly IBoardView View;

        protected GameObject go;
        protected ITween tween;

        protected Point previousPosition;

        public BaseMove(IBoardView view)
        {
            View = view;
            previousPosition = default(Point);
        }

        public void Init(GameObject gameObject, Point position)
        {
            ChangeGameObject(gameObject);
            SetPreviousPosition(position);
        }
        
        public void ChangeGameObject(GameObject gameObject)
        {
            go = gameObject;
        }
        
        /// <summary>
        /// Stops any tween still running, so it cannot call back after teardown.
        /// </summary>
        public virtual void Destroy()
        {
            View.TweenService.Remove(tween);
            tween = null;
        }

        protected void SetPreviousPosition(Point position)
        {
            previousPosition.x = position.x;
            previousPosition.y = position.y;
        }

        /// <summary>
        /// Returns the absolute value of Sum() of the difference between target and last cell.
        /// Subclasses use it to choose tween types, and RailVehicleMove uses it to spot a zero
        /// move.
        /// </summary>
        protected int CalculateDiff(Point position)
        {
            return System.Math.Abs((position - previousPosition).Sum());
        }
    }
}
