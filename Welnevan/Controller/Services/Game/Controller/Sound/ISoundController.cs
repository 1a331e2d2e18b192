/*
 * Declares a Destroyable registry of seven sound players, plus Refresh. Three are queue players of
 * distinct types, and four are ISingleSoundPlayer instances for blockade, smog, stake and wreck.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public interface ISoundController : Destroyable
    {
        IRushSoundQueuePlayer RushQueuePlayer { get;}
        IMainSoundQueuePlayer MainQueuePlayer { get; }
        IBounceSoundQueuePlayer BounceQueuePlayer { get; }
        ISingleSoundPlayer BlockadePlayer { get;}
        ISingleSoundPlayer SmogPlayer { get; }
        ISingleSoundPlayer StakePlayer { get; }
        ISingleSoundPlayer WreckPlayer { get; }
        
        void Refresh();
    }
}
