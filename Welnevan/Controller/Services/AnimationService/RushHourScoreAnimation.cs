/*
 * Shows a rush-hour score in a prefab chosen by colour name, and ties the end of its RushHourScore
 * clip to OnCompleted.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Points won during rush hours, shown over the board; gone when its clip ends.
    /// </summary>
    public class RushHourScoreAnimation : AnimationBuilder<RushHourScoreAnimation>
    {
        /// <summary>
        /// {0} takes the colour string from Init: Red would give Score/RushHourScoreRed.prefab. The
        /// clip name is the same for every colour.
        /// </summary>
        public const string RushHourScoreAnim = "Score/RushHourScore{0}.prefab";
        private const string RushHourScoreClip = "RushHourScore";
        private int score;
        private string color;

        public RushHourScoreAnimation Init(int score, string color)
        {
            this.score = score;
            this.color = color;
            return this;
        }

        public override IAnimationBuilder Build()
        {
            // A colour with no matching prefab path is passed on to AddAnimator unchanged.
            GameObject go = AddAnimator(string.Format(RushHourScoreAnim, color));
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            Text text = go.transform.Find("Text").GetComponent<Text>();
            text.text = score.ToString();
            GetFxComponent(go).SetCompletedCallback(RushHourScoreClip, OnCompleted);
            return base.Build();
        }
    }
}
