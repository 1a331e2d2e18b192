using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// The clown bonus car jumping on the board (ClownController); calls back when its clip ends.
    /// </summary>
    public class ClownAnimation : AnimationBuilder<ClownAnimation>
    {
        public const string ClownAnim = "Clown/Clown.prefab";
        private const string ClownClip = "Clown";

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(ClownAnim);
            // base.Build overwrites x and y. Only z matters here: 0.01 in front of the builder,
            // for example 0 gives -0.01.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // The completion callback is tied to the clip named "Clown" in this prefab.
            GetFxComponent(go).SetCompletedCallback(ClownClip, OnCompleted);
            return base.Build();
        }
    }
}
