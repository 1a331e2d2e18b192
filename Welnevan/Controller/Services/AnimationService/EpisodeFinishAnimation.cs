using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Ribbon over the map when an episode is finished, with the episode's name (UnlockEpisodeAction); calls back when its clip ends.
    /// </summary>
    public class EpisodeFinishAnimation : AnimationBuilder<EpisodeFinishAnimation>
    {
        public const string EpisodeFinishAnim = "Map/EpisodeFinish/EpisodeFinish";
        private const string EpisodeFinishClip = "EpisodeFinish";
        private string episodeName;

        public EpisodeFinishAnimation Init(string name)
        {
            episodeName = name;
            return this;
        }

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(EpisodeFinishAnim);
            // x and y stay 0; z is 0.01 below the builder's position, e.g. 5 → 4.99.
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // The prefab must have a child named "Name" carrying a UI Text; Init sets the name
            // first.
            go.transform.Find("Name").GetComponent<Text>().text = episodeName;
            // OnCompleted runs when the EpisodeFinish clip ends, which is where the caller's
            // callback fires.
            GetFxComponent(go).SetCompletedCallback(EpisodeFinishClip, OnCompleted);
            return base.Build();
        }
    }
}
