/*
 * Turns screen positions into input callbacks. Each check converts the position to world space
 * with the camera, finds the 2D collider under it and reports Hit, Release or Move to the callback
 * given to Init. Subclasses supply the positions and choose which check to run. Init must run
 * before any check, because the callback is only set there.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.InputService.Factory
{
    public class AbstractInputController
    {
        private readonly Camera Camera;
        private Action<InputState, GameObject> onInput;

        public AbstractInputController(Camera camera)
        {
            Camera = camera;
        }

        public virtual void Init(Action<InputState, GameObject> onInput)
        {
            this.onInput = onInput;
        }

        protected void CheckRelease(Vector2 position)
        {
            // ScreenToWorldPoint returns a Vector3, and its z is dropped when it is assigned to a
            // Vector2; OverlapPoint uses only x and y.
            position = Camera.ScreenToWorldPoint(position);
            var gameObject = FindGameObject(position);

            // A release over empty space is reported as a Move with a null object, not as a
            // Release.
            if (gameObject != null)
            {
                onInput(InputState.Release, gameObject);
            } else
            {
                onInput(InputState.Move, null);
            }
        }

        protected void CheckHit(Vector2 position)
        {
            position = Camera.ScreenToWorldPoint(position);
            var gameObject = FindGameObject(position);

            if (gameObject != null)
            {
                onInput(InputState.Hit, gameObject);

            } else
            {
                onInput(InputState.Move, null);
            }
        }

        protected void CheckMove(Vector2 position)
        {
            position = Camera.ScreenToWorldPoint(position);
            var gameObject = FindGameObject(position);

             // A move over an object reports nothing; only a move over empty space is reported.
             if (gameObject == null)
            {
                onInput(InputState.Move, null);
            }
        }

        private GameObject FindGameObject(Vector2 position)
        {
            // Returns a single collider even when several overlap the point.
            var collider = Physics2D.OverlapPoint(position);
            if (collider != null) return collider.gameObject;

            return null;
            
        }
    }
}
