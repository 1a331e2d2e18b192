using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
    /// <summary>
    /// Background of the game view during rush hours (RushHoursBaner); shown until Finish.
    /// </summary>
    public class RushHourBackgroundAnimation : AnimationBuilder<RushHourBackgroundAnimation>
    {
        public const string RushHourBackgroundAnim = "Game/RushHours/RushHoursBackground";

        public override IAnimationBuilder Build()
        {
            // No completed callback is set, so the background stays until it is finished by its
            // holder.
            GameObject go = AddAnimator(RushHourBackgroundAnim);
            go.transform.position = new Vector3(0, 0, position.z - 0.01f);
            return base.Build();
        }
    }
}
