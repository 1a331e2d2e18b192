/*
 * Shows the won or lost banner with a title and a description. Init picks one name that serves
 * both as the prefab's path suffix and as the clip whose end calls OnCompleted.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Banner of the result of a level, won or lost, with its title and description; calls back when its clip ends.
    /// </summary>
    public class ResultBanerAnimation : AnimationBuilder<ResultBanerAnimation>
    {
        public const string ResultBanerAnim = "Game/ResultBaner/{0}";
        private const string WonBaner = "WonBaner";
        private const string LostBaner = "LostBaner";
        private string anim;
        private string clip;
        private string title;
        private string description;

        public ResultBanerAnimation Init(bool hasWon, string title, string description)
        {
            // If hasWon is true, this gives clip WonBaner and path Game/ResultBaner/WonBaner; if
            // false, it gives LostBaner and Game/ResultBaner/LostBaner.
            clip = hasWon ? WonBaner : LostBaner;
            anim = string.Format(ResultBanerAnim, clip);
            this.title = title;
            this.description = description;
            return this;
        }

        public override IAnimationBuilder Build()
        {
            GameObject go = AddAnimator(anim);
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            // Both texts go to direct children named Title and Description; a missing child makes
            // Find return null and GetComponent throw.
            go.transform.Find("Title").GetComponent<Text>().text = title;
            go.transform.Find("Description").GetComponent<Text>().text = description;
            // Waits on the same name that chose the prefab, so each banner listens for its own
            // clip.
            GetFxComponent(go).SetCompletedCallback(clip, OnCompleted);
            return base.Build();
        }
    }
}
