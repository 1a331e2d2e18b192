using System;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// The sparkle a target leaves when it is gone from the board: the SparkleFX object from the pool
    /// is shown at the target's place for the length of its clip, then goes back to the pool and the
    /// callback runs.
    /// </summary>
    public class SparkleAnimator : Pool<SparkleAnimator>
    {
        public const float DefaultDuration = 0.5f;
        /// <summary>
        /// The sparkle is drawn at this Z. Its x and y come from the target's position.
        /// </summary>
        public const float SparkleZ = -0.5f;

        private IBoardView view;
        private GameObject gameObject;
        private ITween tween;
        private Action onDone;

        public SparkleAnimator SpawnDefault(IBoardView view, Vector3 position, Action onDone)
        {
            return Spawn(view, position, DefaultDuration, onDone);
        }

        public SparkleAnimator Spawn(IBoardView view, Vector3 position, float duration, Action onDone)
        {
            this.view = view;
            this.onDone = onDone;
            gameObject = view.PoolService.GetObject(PrefabUtils.SPARKLE);
            gameObject.transform.position = new Vector3(position.x, position.y, SparkleZ);
            tween = view.TweenService.Delay(duration, OnFinished);
            return this;
        }

        /// <summary>
        /// Teardown for an animator that ends early. It removes the pending delay so OnFinished
        /// cannot run later, and it returns the object to the pool. The callback is dropped, not
        /// invoked.
        /// </summary>
        protected override void OnDestroy()
        {
            if (tween != null && view != null)
            {
                view.TweenService.Remove(tween);
            }
            tween = null;
            ReleaseGameObject();
            onDone = null;
            view = null;
        }

        private void OnFinished(ITween finished)
        {
            tween = null;
            ReleaseGameObject();
            // The callback is read and cleared before it runs. It fires at most once, even if it
            // spawns or tears down this animator again.
            Action callback = onDone;
            onDone = null;
            if (callback != null)
            {
                callback();
            }
        }

        private void ReleaseGameObject()
        {
            // The reference is cleared in every case. A second release therefore cannot return the
            // same object to the pool twice.
            if (gameObject != null && view != null)
            {
                view.PoolService.SetObject(gameObject);
            }
            gameObject = null;
        }
    }
}
