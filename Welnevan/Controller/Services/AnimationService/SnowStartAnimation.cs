using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Snow falling on a tile at the start of a snow level (SnowAnimationProcess); done when its clip ends.
    /// </summary>
    public class SnowStartAnimation : AnimationBuilder<SnowStartAnimation>
    {
        public const string SnowStartAnim = "Snow/SnowStart.prefab";
        private const string SnowStartClip = "SnowStart";

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(SnowStartAnim);
            // x and y stay 0; z is 0.01 below the builder's position, e.g. 5 → 4.99.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // The clip name must match a clip in the prefab's animator, or FxComponent throws.
            GetFxComponent(go).SetCompletedCallback(SnowStartClip, OnCompleted);
            return base.Build();
        }
    }
}
