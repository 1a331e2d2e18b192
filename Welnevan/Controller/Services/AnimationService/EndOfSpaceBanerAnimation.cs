/*
 * Shows the end-of-space banner prefab with a caption given through Init, and ties the end of its
 * EndOfSpaceBaner clip to OnCompleted.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Banner shown when no arrow has space left (FinishController); calls back when its clip ends.
    /// </summary>
    public class EndOfSpaceBanerAnimation : AnimationBuilder<EndOfSpaceBanerAnimation>
    {
        public const string EndOfSpaceBanerAnim = "Game/RuleBaner/EndOfSpaceBaner";
        private const string EndOfSpaceBanerClip = "EndOfSpaceBaner";
        private string text;

        /// <summary>
        /// Call before Build: Build writes whatever text holds, which is null when Init was
        /// skipped.
        /// </summary>
        public EndOfSpaceBanerAnimation Init(string text)
        {
            this.text = text;
            return this;
        }

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(EndOfSpaceBanerAnim);
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // Transform.Find looks for a direct child named Text; if the prefab has none, Find
            // returns null and GetComponent throws.
            go.transform.Find("Text").GetComponent<Text>().text = text;
            GetFxComponent(go).SetCompletedCallback(EndOfSpaceBanerClip, OnCompleted);
            return base.Build();
        }
    }
}
