/*
 * Reports the end, or a chosen point, of a legacy Animation clip to a callback. SetCallback looks
 * up the clip on the Animation component and, if the clip has no events yet, adds an
 * AnimationEvent named "Completed" at the requested fraction of its length. When the event fires,
 * Unity calls Completed on this object, which passes the GameObject to the stored callback.
 */
using System;
using UnityEngine;
namespace Welnevan.Controller.Services.AnimationService
{
    public class ClipEventComponent : MonoBehaviour, IFxComponent
    {
        public const string completedFunctionName = "Completed";
        /// <summary>
        /// A fraction of the clip length; 1 puts the event at the very end.
        /// </summary>
        private const float LastFrame = 1;
        private Animation anim;
        private Action<GameObject> onComplete;
        private AnimationClip clip;

        public void SetCompletedCallback(string clipName, Action<GameObject> onComplete)
        {
            SetCallback(clipName, onComplete, LastFrame);
        }

        public void SetCallback(string clipName, Action<GameObject> onComplete, float percent)
        {
            // Replaced on every call, so only the most recent callback runs when the event fires.
            this.onComplete = onComplete;
            clip = GetAnimation().GetClip(clipName);
            // Adds only to a clip with no events at all. Once the event exists, later calls keep
            // the original time, and a clip that already has other events never gets one.
            if (!HasAnyEvent())
                clip.AddEvent(CreateEvent(percent));
        }

        public void Completed()
        {
            onComplete(gameObject);
        }

        private bool HasAnyEvent()
        {
            // Throws if GetClip found no clip with that name and returned null.
            return clip.events.Length != 0;
        }

        private Animation GetAnimation()
        {
            if (anim == null)
            {
                anim = GetComponent<Animation>();
            }
            return anim;
        }

        private AnimationEvent CreateEvent(float percent)
        {
            var e = new AnimationEvent();
            e.functionName = completedFunctionName;
            // For a 2 second clip, a fraction of 0.5 puts the event at 1 second.
            e.time = clip.length * percent;
            return e;
        }
    }
} 
