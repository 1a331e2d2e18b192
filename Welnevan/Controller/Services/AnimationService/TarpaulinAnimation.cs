/*
 * Covers a target with a tarpaulin prefab showing a given sprite. Init stores the sprite and
 * SetGameObject copies the target's scale and position. Build adds the animator 0.015 below the
 * builder's z, sets the sprite on its first SpriteRenderer and sets the end of Tarpaulin_End to
 * call OnCompleted. Finish sets the removal flag.
 */
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    public class TarpaulinAnimation : AnimationBuilder<TarpaulinAnimation>
    {
        public const string TarpaulinAnim = "Tarpaulin/Tarpaulin.prefab";
        private Sprite sprite;
        private const string Tarpaulin_EndClip = "Tarpaulin_End";
        /// <summary>
        /// fieldSize is ignored; the cover sits exactly on the target.
        /// </summary>
        public override IAnimationBuilder SetGameObject(GameObject gameObject, float fieldSize)
        {
            return SetScale(gameObject.transform.localScale)
                .SetPosition(gameObject.transform.position);
        }

        public override IAnimationBuilder Build()
        {
            var go = AddAnimator(TarpaulinAnim);
            go.transform.position = new Vector3(0, 0, position.z - 0.015f);
            // GetComponentInChildren checks the object itself before its children and takes the
            // first SpriteRenderer found. A null sprite from a skipped Init leaves it blank.
            go.GetComponentInChildren<SpriteRenderer>().sprite = sprite;
            GetFxComponent(animators[TarpaulinAnim].gameObject).SetCompletedCallback(Tarpaulin_EndClip, OnCompleted);
            return base.Build();
        }
        public TarpaulinAnimation Init(Sprite sprite)
        {
            this.sprite = sprite;
            return this;
        }

        public override void Finish()
        {
            // Sets REMOVE_STATUS as a bool, where BlockadeAnimation sets the same hash as a
            // trigger.
            animators[TarpaulinAnim].SetBool(AnimationHashes.REMOVE_STATUS, true);
        }

        private Sprite GetSprite(FieldColor color)
        {
            return null;
        }
    }
}
