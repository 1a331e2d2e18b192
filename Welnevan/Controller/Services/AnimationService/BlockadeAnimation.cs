/*
 * Shows a blockade effect whose prefab depends on a numeric value. Init must run before Build and
 * Finish, because the chosen prefab path is also the key into animators. Build adds the animator
 * slightly in front along z and sets the end of the Blockade_End clip to call OnCompleted. Finish
 * fires the removal trigger.
 */
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    public class BlockadeAnimation : AnimationBuilder<BlockadeAnimation>
    {
        public const string BlockadeAnim = "Blockade/Blockade{0}.prefab";
        private const string Blockade_EndClip = "Blockade_End";
        private string anim;

        public BlockadeAnimation Init(int value)
        {
            // Prefab numbers start at one: a value of 0 gives "Blockade/Blockade1.prefab".
            anim = string.Format(BlockadeAnim, value + 1);
            return this;
        }

        public override IAnimationBuilder SetGameObject(GameObject gameObject, float fieldSize)
        {
            // fieldSize is ignored; the effect takes the target's scale and position unchanged.
            return SetScale(gameObject.transform.localScale)
                .SetPosition(gameObject.transform.position);
        }
        public override IAnimationBuilder Build()
        {
            // z is 0.005 below the builder's z, a smaller offset than SleepAnimation (0.01) and
            // TarpaulinAnimation (0.015).
            AddAnimator(anim).transform.position = new Vector3(0, 0, position.z - 0.005f);
            GetFxComponent(animators[anim].gameObject).SetCompletedCallback(Blockade_EndClip, OnCompleted);
            return base.Build();
        }
        public override void Finish()
        {
            // Uses a trigger; TarpaulinAnimation sets the same hash as a bool.
            animators[anim].SetTrigger(AnimationHashes.REMOVE_STATUS);
        }
    }
}
