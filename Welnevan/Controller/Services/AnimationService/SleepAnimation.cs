/*
 * Shows a sleep cloud above a target object. SetGameObject places the builder half a field above
 * the target. Build adds the cloud animator, gives it a random idle offset and sets the end clip
 * to call OnCompleted. Finish sets the removal flag that leads toward that end clip.
 */
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    public class SleepAnimation : AnimationBuilder<SleepAnimation>
    {
        public const string CloudAnim = "SleepCloud/SleepCloud.prefab";
        private const string SleepCloud_IdleClip = "SleepCloud_Idle";
        private const string SleepCloud_EndClip = "SleepCloud_End";

        public override IAnimationBuilder SetGameObject(GameObject gameObject, float fieldSize)
        {
            // Raised by half a field: a target at y 3 with fieldSize 1 puts the cloud at y 3.5,
            // with x and z unchanged.
            return SetScale(gameObject.transform.localScale)
                .SetPosition(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + fieldSize / 2, gameObject.transform.position.z));
        }

        public override IAnimationBuilder Build()
        {
            AddAnimator(CloudAnim).transform.position = new Vector3(0, 0, position.z - 0.01f);
            // A random float from 0 to the idle clip's length, so clouds built together get
            // different offsets.
            animators[CloudAnim].SetFloat(AnimationHashes.CYCLE_OFFSET, UnityEngine.Random.Range(0, GetClipLength(animators[CloudAnim], SleepCloud_IdleClip)));
            GetFxComponent(animators[CloudAnim].gameObject).SetCompletedCallback(SleepCloud_EndClip, OnCompleted);
            return base.Build();
        }
        public override void Finish()
        {
            // Sets a bool, so the removal state stays set on the animator instead of being
            // consumed like a trigger.
            animators[CloudAnim].SetBool(AnimationHashes.REMOVE, true);
        }

    }
}
