/*
 * Shows the car explosion prefab at the builder's depth and ties the end of its CarBoom clip to
 * OnCompleted before the base Build runs.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Explosion of a car; calls back when its clip ends.
    /// </summary>
    public class CarBoomAnimation : AnimationBuilder<CarBoomAnimation>
    {
        public const string CarBoomAnim = "CarBoom/CarBoom.prefab";
        private const string CarBoomClip = "CarBoom";

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(CarBoomAnim);
            // World x and y are 0 and only depth follows the builder: z is the builder's minus
            // 0.01, so 5 becomes 4.99.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            GetFxComponent(go).SetCompletedCallback(CarBoomClip, OnCompleted);
            return base.Build();
        }
    }
}
