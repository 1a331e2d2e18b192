/*
 * Bridges Animator clips to code callbacks and triggers. SetCallback finds a clip in the
 * animator's controller by name and, if the clip has no events yet, adds an AnimationEvent named
 * "Completed" at a fraction of its length. When the event fires, Completed passes this GameObject
 * to onComplete. A trigger can also be kept in trigger and fired again by OnEnable the next time
 * the object is enabled.
 */
using System;
using UnityEngine;
namespace Welnevan.Controller.Services.AnimationService
{
    public class FxComponent : MonoBehaviour, IFxComponent
    {
        public const string completedFunctionName = "Completed";
        private const float LastFrame = 1;
        private Animator animator;
        public Action<GameObject> onComplete;
        public AnimationClip clip;
        /// <summary>
        /// Trigger waiting for the next OnEnable; null means nothing is pending.
        /// </summary>
        public int? trigger;

        public void OnEnable()
        {
            if (!trigger.HasValue)
                return;
            GetAnimator().SetTrigger(trigger.Value);
            // Cleared after use, so a stored trigger fires on one enable only.
            trigger = null;
        }

        //same as setting unplayed by default on enabled but wointerupting a flicker etc
        public void SetTriggerOnEnabled(int value)
        {
            // When active, the trigger fires now and is still kept, so the next enable fires it
            // again.
            if (gameObject.activeInHierarchy)
                GetAnimator().SetTrigger(value);
            trigger = value;
        }

        public void SetCompletedCallback(string clipName, Action<GameObject> onComplete)
        {
            SetCallback(clipName, onComplete, LastFrame);
        }
        /// <summary>
        /// Set finish callback.
        /// </summary>
        /// <param name="clipName">Clip name.</param>
        /// <param name="onComplete">On complete.</param>
        /// <param name="percent">1 is last frame. </param>
        public void SetCallback(string clipName, Action<GameObject> onComplete, float percent = LastFrame)
        {
            this.onComplete = onComplete;
            // Looks at the clips of the current runtime controller; a name with no match throws.
            clip = FindAnimationClip(clipName, GetAnimator().runtimeAnimatorController.animationClips);
            // Only a clip with no events gets the Completed event, so calling again, for example
            // on a reused instance, keeps the first percent and only swaps the callback.
            if (!HasAnyEvent())
                clip.AddEvent(CreateEvent(percent));
        }

        /// <summary>
        /// Completed calback from animator. Need a method to provide name for callback method.
        /// </summary>
        public void Completed()
        {
            // Throws NullReferenceException if the event fires before any callback was set.
            onComplete(gameObject);
        }

        private bool HasAnyEvent()
        {
            return clip.events.Length != 0;
        }

        private AnimationClip FindAnimationClip(string clipName, AnimationClip[] animationClips)
        {
            // Names are compared exactly and case-sensitively; the first match wins.
            foreach (var animationClip in animationClips)
                if (animationClip.name.Equals(clipName))
                    return animationClip;
            throw new Exception("Clip " + clipName + " was not found");
        }

        private Animator GetAnimator()
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            return animator;
        }

        private AnimationEvent CreateEvent(float percent)
        {
            var e = new AnimationEvent();
            e.functionName = completedFunctionName;
            // With percent 0.95 and a 2 second clip, the event sits at 1.9 seconds.
            e.time = clip.length * percent;
            return e;
        }
    }
} 
