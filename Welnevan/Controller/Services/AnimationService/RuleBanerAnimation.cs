/*
 * Shows the rule banner with a caption and an icon given to Init, and ties the end of its
 * RuleBaner clip to OnCompleted.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Banner telling the rule of the level (its text and target icon); calls back when its clip ends.
    /// </summary>
    public class RuleBanerAnimation : AnimationBuilder<RuleBanerAnimation>
    {
        public const string RuleBanerAnim = "Game/RuleBaner/RuleBaner";
        private const string RuleBanerClip = "RuleBaner";
        private string text;
        private Sprite sprite;

        /// <summary>
        /// Must run before Build, which copies both values into the prefab; if Init is skipped,
        /// both stay null.
        /// </summary>
        public RuleBanerAnimation Init(string text, Sprite sprite)
        {
            this.text = text;
            this.sprite = sprite;
            return this;
        }

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(RuleBanerAnim);
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // Text and Icon are looked up as direct children by name; a missing child makes
            // GetComponent throw on null.
            go.transform.Find("Text").GetComponent<Text>().text = text;
            go.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
            GetFxComponent(go).SetCompletedCallback(RuleBanerClip, OnCompleted);
            return base.Build();
        }
    }
}
