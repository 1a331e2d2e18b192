using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Sparkle over the board during rush hours (RushHoursSparkleSpawner); gone when its clip ends.
    /// </summary>
    public class RushSparkleAnimation : AnimationBuilder<RushSparkleAnimation>
    {
        public const string RushSparkleAnim = "RushHours/RushSparkle.prefab";
        private const string RushSparkleClip = "RushSparkle";

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(RushSparkleAnim);
            // x and y stay 0; z is 0.01 below the builder's position, e.g. 5 → 4.99.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // The clip name must match a clip in the prefab's animator, or FxComponent throws.
            GetFxComponent(go).SetCompletedCallback(RushSparkleClip, OnCompleted);
            return base.Build();
        }
    }
}
