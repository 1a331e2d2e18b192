using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Flames behind the mega police car, held by its field view until the status ends (Finish).
    /// </summary>
    public class MegaPoliceFlameAnimation : AnimationBuilder<MegaPoliceFlameAnimation>
    {
        public const string MegaPoliceFlameAnim = "MegaPoliceFlame/MegaPoliceFlame.prefab";

        /// <summary>
        /// The size of the field is not used; the flame takes the car's own scale and position.
        /// </summary>
        public override IAnimationBuilder SetGameObject(GameObject gameObject, float fieldSize)
        {
            return SetScale(gameObject.transform.localScale)
                .SetPosition(gameObject.transform.position);
        }

        public override IAnimationBuilder Build()
        {
            // No completed callback is set, so the end of a clip never ends the flame; only its
            // holder does.
            GameObject go = AddAnimator(MegaPoliceFlameAnim);
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            return base.Build();
        }
    }
}
