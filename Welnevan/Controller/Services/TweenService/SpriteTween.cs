/*
 * Flip-book animation that swaps a SpriteRenderer's sprite over a duration, choosing the frame
 * from eased progress. Init sets the renderer, the frame array, the easing and the duration. Each
 * Update adds deltaTime and shows the frame for the current progress; on reaching the duration it
 * shows the last frame, so the animation always ends on that frame. OnComplete can be set, while
 * the value-based setup methods and SetOnUpdate throw NotSupportedException.
 */
using System;
using Welnevan.Controller.Utils.Pool;
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
    public class SpriteTween : Pool<SpriteTween>, ITween
    {
        public Action<ITween> OnComplete { get; set; }
        public Action OnUpdate { get; set; }
        private float Duration;
        protected float time;
        private SpriteRenderer Renderer;
        private Sprite[] Sprites;
        private Func<float, float> Ease;

        public SpriteTween Init(SpriteRenderer renderer, Sprite[] sprites, Func<float, float> ease, float duration)
        {
            this.Renderer = renderer;
            this.Sprites = sprites;
            this.Ease = ease;
            this.Duration = duration;
            return this;
        }

        public void Update(float deltaTime)
        {
            time += deltaTime;
            // A zero duration completes on the first Update and jumps straight to the last frame.
            if (IsComplete())
            {
                Renderer.sprite = Sprites[Sprites.Length - 1];
            }
            else
            {
                EaseAndSetValues();
            }
        }

        public bool IsComplete()
        {
            return time >= Duration;
        }

        public ITween SetOnComplete(Action<ITween> onComplete)
        {
            this.OnComplete = onComplete;
            return this;
        }

        protected override void OnDestroy()
        {
            Duration = 0;
            Renderer = null;
            Ease = null;
            time = 0;
            OnComplete = null;
            OnUpdate = null;
        }

        private void EaseAndSetValues()
        {
            var val = Evaluate();
            // Progress times the frame count gives the index: with 4 frames and progress 0.6 it is
            // 2.4, truncated to 2. Clamp keeps overshooting easings, and progress of exactly 1,
            // inside the array.
            var index = Mathf.Clamp((int) (val * Sprites.Length), 0, Sprites.Length - 1);
            Renderer.sprite = Sprites[index];
        }

        private float Evaluate()
        {
            return Ease.Invoke(this.time / this.Duration);
        }

        public ITween Setup(UnityEngine.GameObject target, ITweenAccessor accessor, int type, float duration)
        {
            throw new NotSupportedException();
        }

        public ITween Back()
        {
            throw new NotSupportedException();
        }

        public ITween From(float value)
        {
            throw new NotSupportedException();
        }

        public ITween From(float firstValue, float secondValue)
        {
            throw new NotSupportedException();
        }

        public ITween SetOnUpdate(Action<float> onUpdate)
        {
            throw new NotSupportedException();
        }

        public ITween To(float value)
        {
            throw new NotSupportedException();
        }

        public ITween To(float firstValue, float secondValue)
        {
            throw new NotSupportedException();
        }
    }
}
