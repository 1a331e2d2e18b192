using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Snow blown off a cleared tile (SnowFlyAnimationController); gone when its clip ends.
    /// </summary>
    public class SnowEndAnimation : AnimationBuilder<SnowEndAnimation>
    {
        public const string SnowEndAnim = "Snow/SnowEnd.prefab";
        private const string SnowEndClip = "SnowEnd";

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(SnowEndAnim);
            // x and y stay 0; z is 0.01 below the builder's position, e.g. 5 → 4.99.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // The clip name must match a clip in the prefab's animator, or FxComponent throws.
            GetFxComponent(go).SetCompletedCallback(SnowEndClip, OnCompleted);
            return base.Build();
        }
    }
}
