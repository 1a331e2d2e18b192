/*
 * Plays the helicopter prefab with its z taken from the vertical sort of the builder's y position.
 * The callback is set at 95% of the Helicopter_Start clip rather than at its end. The completion
 * handler only reports where the helicopter object is.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    public class HelicopterAnimation : AnimationBuilder<HelicopterAnimation>
    {
        public const string HelicopterAnim = "Helicopter/Helicopter.prefab";
        private const string Helicopter_Start_Clip = "Helicopter_Start";
        public override IAnimationBuilder Build()
        {
            AddAnimator(HelicopterAnim).transform.position = new Vector3(0, 0, Welnevan.Controller.Services.Game.View.SortOrder.SortVertically(-0.52f, position.y));
            // Fires at 0.95 of the clip length, just before the start clip finishes.
            GetFxComponent(animators[HelicopterAnim].gameObject).SetCallback(Helicopter_Start_Clip, OnCompleted, 0.95f);
            return base.Build();
        }
        /// <summary>
        /// Does not call base.OnCompleted; it only passes the object's position to
        /// onCompletePosition when one is set.
        /// </summary>
        protected override void OnCompleted(GameObject go)
        {
            if (onCompletePosition != null)
                onCompletePosition(go.transform.position);
        }
    }
}
