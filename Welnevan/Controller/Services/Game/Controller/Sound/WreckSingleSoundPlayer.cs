/*
 * Single-sound player for the repair sound with a 0.1 cooldown, so repeated requests within that
 * span merge into one play.
 */
using Welnevan.Controller.Services.AudioService;
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public class WreckSingleSoundPlayer : AbstractSingleSoundPlayer<WreckSingleSoundPlayer>, ISingleSoundPlayer
    {
        protected override float Delay()
        {
            return 0.1f;
        }

        protected override string Sound()
        {
            return "repair";
        }
    }
}
