using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Puff of smoke left behind a driving car (AutoMove); gone when its clip ends.
    /// </summary>
    public class DriveSmokeAnimation : AnimationBuilder<DriveSmokeAnimation>
    {
        public const string DriveSmokeAnim = "DriveSmoke/DriveSmoke.prefab";
        private const string DriveSmokeClip = "DriveSmoke";

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(DriveSmokeAnim);
            // x and y stay 0; z is 0.01 below the builder's position, e.g. z 5 → 4.99, to keep the
            // puff apart in depth from the car.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // The clip name must match a clip in the prefab's animator, or FxComponent throws.
            GetFxComponent(go).SetCompletedCallback(DriveSmokeClip, OnCompleted);
            return base.Build();
        }
    }
}
