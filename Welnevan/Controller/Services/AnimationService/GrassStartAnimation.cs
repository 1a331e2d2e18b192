/*
 * Shows the grass-growing prefab at the builder's depth and ties the end of its GrassStart clip to
 * OnCompleted.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Grass growing on a tile (GrassFlyAnimationController); gone when its clip ends.
    /// </summary>
    public class GrassStartAnimation : AnimationBuilder<GrassStartAnimation>
    {
        public const string GrassStartAnim = "Grass/GrassStart.prefab";
        private const string GrassStartClip = "GrassStart";

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(GrassStartAnim);
            // Only depth comes from the builder: x and y are 0, and z is the builder's z minus
            // 0.01.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            GetFxComponent(go).SetCompletedCallback(GrassStartClip, OnCompleted);
            return base.Build();
        }
    }
}
