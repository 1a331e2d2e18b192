using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Points won, shown over the board in the colour of what gave them (one prefab a colour); gone when its clip ends.
    /// </summary>
    public class ScoreAnimation : AnimationBuilder<ScoreAnimation>
    {
        public const string ScoreAnim = "Score/Score{0}.prefab";
        private const string ScoreClip = "Score";
        private int score;
        private string color;

        public ScoreAnimation Init(int score, string color)
        {
            this.score = score;
            this.color = color;
            return this;
        }

        public override IAnimationBuilder Build()
        {
            // One prefab per colour, e.g. "Blue" → "Score/ScoreBlue.prefab"; an unknown colour
            // finds no prefab.
            GameObject go = AddAnimator(string.Format(ScoreAnim, color));
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            Text text = go.transform.Find("Text").GetComponent<Text>();
            // e.g. score 120 → "120".
            text.text = score.ToString();
            // Every colour's prefab must hold a clip named "Score".
            GetFxComponent(go).SetCompletedCallback(ScoreClip, OnCompleted);
            return base.Build();
        }
    }
}
