/*
 * Tracks running animation builders so they can be paused, resumed and disposed together. It also
 * holds delayed builders until they are ready to build. Add and Remove manage the running set.
 * Delay queues a builder that Update advances each frame and builds once it is no longer delayed.
 * All animations share one scene transform created by the constructor. Clear disposes every
 * registered builder and empties both collections.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.PoolService;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    public class AnimationService : IAnimationService, Updatable
    {
        protected IPoolService poolService;
        private readonly Transform parent;
        /// <summary>
        /// A HashSet, so adding the same builder twice registers it once.
        /// </summary>
        private readonly HashSet<IAnimationBuilder> animations;
        /// <summary>
        /// Builders waiting out their delay; only Update advances them, and Pause and Resume leave
        /// them alone.
        /// </summary>
        private readonly List<IAnimationBuilder> DelayedAnims = new List<IAnimationBuilder>();

        public Transform Parent => parent;
        public HashSet<IAnimationBuilder> Animations => animations;
        public Camera Camera { get; private set; }

        public AnimationService(IPoolService poolService, Camera camera)
        {
            this.poolService = poolService;
            this.Camera = camera;
            // Creates a new GameObject named "Animation" in the scene for each service instance.
            parent = new GameObject("Animation").transform;
            animations = new HashSet<IAnimationBuilder>();
        }
        public void Add(IAnimationBuilder animation)
        {
            animations.Add(animation);
        }

        public void Delay(IAnimationBuilder animation)
        {
            DelayedAnims.Add(animation);
        }

        public void Remove(IAnimationBuilder animation)
        {
            animations.Remove(animation);
        }

        public void Update(float deltaTime)
        {
            // Walks backwards so RemoveAt does not shift builders that have not been visited yet.
            for (int i = DelayedAnims.Count - 1; i >= 0; --i)
            {
                var delayedAnim = DelayedAnims[i];
                delayedAnim.Update(deltaTime);
                if (!delayedAnim.IsDelayed)
                {
                    // Build is called once per delayed builder, on the first frame its IsDelayed
                    // turns false; the builder is then dropped from the queue.
                    delayedAnim.Build();
                    DelayedAnims.RemoveAt(i);
                }
            }
        }

        public void Pause()
        {
            foreach (var animatioBase in animations)
                animatioBase.Pause();
        }

        public void Resume()
        {
            foreach (var animatioBase in animations)
                animatioBase.Resume();
        }

        public void Clear()
        {
            // Copies the set first, so the loop is not broken if a Dispose call removes its
            // builder from animations through Remove.
            var temp = new IAnimationBuilder[animations.Count];
            animations.CopyTo(temp);
            for (int i = 0; i < temp.Length; ++i)
            {
                temp[i].Dispose();
            }
            animations.Clear();
            // Queued delayed builders are dropped without Build or Dispose being called.
            DelayedAnims.Clear();
        }
    }
}
