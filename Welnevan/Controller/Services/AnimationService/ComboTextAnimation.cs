using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Text of a combo (the asset of the ComboText setting reached); gone when its clip ends.
    /// </summary>
    public class ComboTextAnimation : AnimationBuilder<ComboTextAnimation>
    {
        /// <summary>
        /// {0} is the asset name, for example Init("Great") gives "Game/Combo/Great".
        /// </summary>
        public const string ComboTextAnim = "Game/Combo/{0}";
        private const string ComboTextClip = "ComboText";
        private string asset;

        /// <summary>
        /// Must run before Build; otherwise asset is null when AddAnimator asks the pool for it.
        /// </summary>
        public ComboTextAnimation Init(string asset)
        {
            this.asset = string.Format(ComboTextAnim, asset);
            return this;
        }

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(asset);
            // base.Build overwrites x and y. Only z matters here: 0.01 in front of the builder.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // Every combo asset must contain a clip named "ComboText" for the callback to fire.
            GetFxComponent(go).SetCompletedCallback(ComboTextClip, OnCompleted);
            return base.Build();
        }
    }
}
