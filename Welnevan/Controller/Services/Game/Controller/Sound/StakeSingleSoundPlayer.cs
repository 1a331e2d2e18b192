/*
 * Single-sound player for pole_pop with a 0.25 cooldown, merging requests made within that span.
 */
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public class StakeSingleSoundPlayer: AbstractSingleSoundPlayer<StakeSingleSoundPlayer>, ISingleSoundPlayer
    {
        protected override float Delay()
        {
            return 0.25f;
        }

        protected override string Sound()
        {
            return "pole_pop";
        }
    }
}
