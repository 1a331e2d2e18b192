/*
 * Shows the joker splash prefab tinted with the colour passed to Init, and ties the end of its
 * JokerSplash clip to OnCompleted.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Paint splash of the joker car in the colour it takes (SplashHelper); gone when its clip ends.
    /// </summary>
    public class JokerSplashAnimation : AnimationBuilder<JokerSplashAnimation>
    {
        public const string JokerSplashAnim = "Joker/JokerSplash.prefab";
        private const string JokerSplashClip = "JokerSplash";
        /// <summary>
        /// Stays default(Color), with every channel 0, if Init is not called before Build.
        /// </summary>
        private Color color;

        public JokerSplashAnimation Init(Color color)
        {
            this.color = color;
            return this;
        }

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(JokerSplashAnim);
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // GetComponentsInChildren includes the root and its active children, so each of those
            // sprites takes the same colour; inactive ones are skipped.
            foreach (SpriteRenderer renderer in go.GetComponentsInChildren<SpriteRenderer>())
            {
                renderer.color = color;
            }
            GetFxComponent(go).SetCompletedCallback(JokerSplashClip, OnCompleted);
            return base.Build();
        }
    }
}
