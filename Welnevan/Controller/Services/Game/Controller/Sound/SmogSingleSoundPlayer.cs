/*
 * Single-sound player for smog_off with a 0.2 cooldown, merging requests made within that span.
 */
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public class SmogSingleSoundPlayer : AbstractSingleSoundPlayer<SmogSingleSoundPlayer>, ISingleSoundPlayer
    {
        protected override float Delay()
        {
            return 0.2f;
        }

        protected override string Sound()
        {
            return "smog_off";
        }
    }
}
