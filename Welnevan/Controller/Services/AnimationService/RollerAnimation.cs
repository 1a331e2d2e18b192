using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Dust of a road roller crushing what stands in its way; gone when its clip ends.
    /// </summary>
    public class RollerAnimation : AnimationBuilder<RollerAnimation>
    {
        public const string RollerAnim = "Roller/RollerHit.prefab";
        private const string RollerClip = "RollerHit";

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(RollerAnim);
            // x and y stay 0; z is 0.01 below the builder's position, e.g. 5 → 4.99.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // The clip name must match a clip in the prefab's animator, or FxComponent throws.
            GetFxComponent(go).SetCompletedCallback(RollerClip, OnCompleted);
            return base.Build();
        }
    }
}
