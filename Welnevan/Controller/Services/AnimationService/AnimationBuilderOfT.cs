/*
 * Builds a pooled animation in fluent style. It stores placement settings (scale, position,
 * rotation, parent) and completion callbacks, takes its animated objects by name from the pool
 * service, and registers itself with the animation service. SetServices must come first, since
 * Delay, Build, AddAnimator and OnDestroy use those services. Build places each animator's object
 * and registers the builder unless a delay is still pending, and Update counts that delay down.
 * OnDestroy returns the objects to the pool service and resets every setting, so a reused builder
 * starts from the defaults.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.PoolService;
using Welnevan.Controller.Utils.Pool;
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Base of the pooled animation builders (CarAnimationService: <c>Pool&lt;T&gt;.Create().SetServices(...)</c>):
    /// a builder takes its animated objects from the pool service, places them when built and gives them back
    /// (and itself to its pool) when done.
    /// </summary>
    public abstract class AnimationBuilder<T> : Pool<T>, IAnimationBuilder where T : AnimationBuilder<T>, new()
    {
        /// <summary>
        /// Holds one entry per pooled object name; a second AddAnimator call with the same name
        /// replaces the entry.
        /// </summary>
        public Dictionary<string, Animator> animators = new Dictionary<string, Animator>();
        protected IPoolService poolService;
        protected IAnimationService animationService;
        private Vector2 scale = Vector2.one;
        protected Vector3 position;
        private float rotation = 0.0f;
        protected Transform parent;
        protected Action onComplete;
        protected Action<Vector2> onCompletePosition;
        /// <summary>
        /// A value above zero marks the builder as delayed; see IsDelayed.
        /// </summary>
        private float delay = 0.0f;

        /// <summary>
        /// Returns the builder cast to T, so a chain that starts here keeps the subclass's own
        /// methods.
        /// </summary>
        public T SetServices(IPoolService poolService, IAnimationService animationService)
        {
            this.poolService = poolService;
            this.animationService = animationService;
            return (T) this;
        }

        public bool IsDelayed
        {
            get { return delay > 0.0f; }
        }

        public virtual IAnimationBuilder SetScale(Vector2 value)
        {
            this.scale = value;
            return this;
        }

        public virtual IAnimationBuilder SetPosition(Vector3 value)
        {
            this.position = value;
            return this;
        }

        public virtual IAnimationBuilder SetRotation(float value)
        {
            this.rotation = value;
            return this;
        }

        public virtual IAnimationBuilder SetGameObject(GameObject gameObject, float fieldSize)
        {
            return this;
        }

        public virtual IAnimationBuilder SetParent(Transform value)
        {
            this.parent = value;
            return this;
        }

        /// <summary>
        /// The builder is registered with the animation service at once, and Build returns early
        /// until the delay has run out.
        /// </summary>
        public IAnimationBuilder Delay(float value)
        {
            this.delay = value;
            this.animationService.Delay(this);
            return this;
        }

        public virtual IAnimationBuilder Done(Action value)
        {
            this.onComplete = value;
            return this;
        }

        public virtual IAnimationBuilder Done(Action<Vector2> value)
        {
            this.onCompletePosition = value;
            return this;
        }

        /// <summary>
        /// Placement happens only here, so setters called after Build do not move objects that are
        /// already placed.
        /// </summary>
        public virtual IAnimationBuilder Build()
        {
            if (IsDelayed)
            {
                // AnimationService builds it when the delay has passed
                return this;
            }
            foreach (KeyValuePair<string, Animator> item in animators)
            {
                InitGameObject(item.Value.gameObject);
            }
            animationService.Add(this);
            return this;
        }

        public virtual IAnimationBuilder Pause()
        {
            SetAnimatorsEnabledState(false);
            return this;
        }

        public virtual IAnimationBuilder Resume()
        {
            SetAnimatorsEnabledState(true);
            return this;
        }

        /// <summary>
        /// For example, after Delay(0.5f), two frames of 0.3 s leave 0.2 and then -0.1, at which
        /// point IsDelayed turns false.
        /// </summary>
        public void Update(float deltaTime)
        {
            this.delay -= deltaTime;
        }

        /// <summary>
        /// Fires the same trigger on every animator of the builder.
        /// </summary>
        public void SetTrigger(int value)
        {
            foreach (KeyValuePair<string, Animator> item in animators)
            {
                item.Value.SetTrigger(value);
            }
        }

        /// <summary>
        /// Overrides run their own work before or instead of this; the base version only disposes
        /// the builder.
        /// </summary>
        public virtual void Destroy()
        {
            Dispose();
        }

        public virtual void Finish()
        {
            Destroy();
        }

        /// <summary>
        /// Sets the sorting layer on every SpriteRenderer under each animator.
        /// GetComponentsInChildren without includeInactive finds only the active ones.
        /// </summary>
        public void ChangeLayer(int layerId)
        {
            foreach (KeyValuePair<string, Animator> item in animators)
            {
                SpriteRenderer[] allSpriteRendererChildren = item.Value.GetComponentsInChildren<SpriteRenderer>();
                for (int i = 0; i < allSpriteRendererChildren.Length; i++)
                {
                    allSpriteRendererChildren[i].sortingLayerID = layerId;
                }
            }
        }

        /// <summary>
        /// The null check skips objects that Unity has destroyed, which compare equal to null.
        /// </summary>
        protected override void OnDestroy()
        {
            foreach (KeyValuePair<string, Animator> item in animators)
            {
                if (item.Value != null)
                {
                    poolService.SetObject(item.Value.gameObject);
                }
            }
            animators.Clear();
            if (animationService != null)
            {
                animationService.Remove(this);
            }
            scale = Vector2.one;
            position = Vector3.zero;
            rotation = 0.0f;
            parent = null;
            onComplete = null;
            onCompletePosition = null;
            delay = 0.0f;
        }

        /// <summary>
        /// The callbacks and the object's position are read before Destroy, so they still hold the
        /// values they had before the builder was handed back and reset.
        /// </summary>
        protected virtual void OnCompleted(GameObject go)
        {
            Action complete = onComplete;
            Action<Vector2> completePosition = onCompletePosition;
            // Converting to Vector2 drops z, so the position callback receives only x and y.
            Vector2 completedAt = go.transform.position;
            Destroy();
            if (complete != null)
            {
                complete();
            }
            if (completePosition != null)
            {
                completePosition(completedAt);
            }
        }

        /// <summary>
        /// The object comes from the pool under this name, and its Animator is stored under the
        /// same name for Build, SetTrigger, Pause, Resume and OnDestroy.
        /// </summary>
        protected GameObject AddAnimator(string name)
        {
            GameObject go = poolService.GetObject(name);
            animators[name] = go.GetComponent<Animator>();
            return go;
        }

        protected IFxComponent GetFxComponent(GameObject go)
        {
            // An FxComponent already on the object is reused, so a pooled object does not gain a
            // second one each time it is taken again.
            IFxComponent complete = go.GetComponent<FxComponent>();
            if (complete == null)
            {
                complete = go.AddComponent<FxComponent>();
            }
            return complete;
        }

        /// <summary>
        /// Returns the length of the first clip whose name matches exactly, or 0 when none does.
        /// </summary>
        protected float GetClipLength(Animator animator, string clipName)
        {
            foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip.name.Equals(clipName))
                {
                    return clip.length;
                }
            }
            return 0;
        }

        private void InitGameObject(GameObject go)
        {
            // Passing false to SetParent keeps the object's local values, so it is then moved to
            // the stored world x and y while keeping its own z.
            go.transform.SetParent(parent != null ? parent : animationService.Parent, false);
            go.transform.position = new Vector3(
                position.x,
                position.y,
                go.transform.position.z);
            go.transform.localScale = new Vector3(scale.x, scale.y, 0.1f);
            // Rotate adds to the object's current rotation: an object already at 30 degrees with a
            // rotation of 90 ends at 120.
            go.transform.Rotate(0.0f, 0.0f, rotation);
        }

        private void SetAnimatorsEnabledState(bool value)
        {
            foreach (KeyValuePair<string, Animator> item in animators)
            {
                item.Value.enabled = value;
            }
        }
    }
}
