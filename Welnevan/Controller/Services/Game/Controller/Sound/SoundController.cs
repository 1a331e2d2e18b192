/*
 * Owns the board's sound players and ticks them. Each player property takes its player from the
 * pool on first access, initialises it with the view and adds it to Players. Later accesses return
 * the same instance. A tween set up in the constructor calls Update, which updates every created
 * player in creation order. Destroy disposes every player, empties the list and removes the tween.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public class SoundController : ISoundController
    {
        /// <summary>
        /// Holds only the players created so far, so Update, Refresh and Destroy never touch kinds
        /// that were not requested.
        /// </summary>
        public readonly List<ISoundPlayer> Players = new List<ISoundPlayer>();
        private readonly IBoardView View;
        public readonly ITween tween;

        public IRushSoundQueuePlayer RushQueuePlayer
        {
            // The getter creates the player only while the backing field is null. The Create
            // method assigns that field, so creation happens once per kind.
            get { return rushQueuePlayer ?? CreateRushQueuePlayer(); }
        }

        public IMainSoundQueuePlayer MainQueuePlayer
        {
            get { return mainQueuePlayer ?? CreateMainQueuePlayer(); }
        }

        public IBounceSoundQueuePlayer BounceQueuePlayer
        {
            get { return bounceQueuePlayer ?? CreateBounceSoundQueuePlayer(); }
        }

        public ISingleSoundPlayer BlockadePlayer
        {
            get { return blockadePlayer ?? CreateBlockadeSingleSoundPlayer(); }
        }

        public ISingleSoundPlayer SmogPlayer
        {
            get { return smogPlayer ?? CreateSmogSingleSoundPlayer(); }
        }

        public ISingleSoundPlayer StakePlayer
        {
            get { return stakePlayer ?? CreateStakeSingleSoundPlayer(); }
        }

        public ISingleSoundPlayer WreckPlayer
        {
            get { return wreckPlayer ?? CreateWreckSingleSoundPlayer(); }
        }

        private IRushSoundQueuePlayer rushQueuePlayer;
        private IMainSoundQueuePlayer mainQueuePlayer;
        private IBounceSoundQueuePlayer bounceQueuePlayer;

        private ISingleSoundPlayer blockadePlayer;
        private ISingleSoundPlayer smogPlayer;
        private ISingleSoundPlayer stakePlayer;
        private ISingleSoundPlayer wreckPlayer;

        public SoundController(IBoardView view)
        {
            View = view;
            // This tween drives the private Update; Destroy removes it.
            tween = View.TweenService.DummyUpdate(-1, Update);
        }

        public void Destroy()
        {
            for (int i = 0; i < Players.Count; i++)
            {
                Players[i].Dispose();
            }

            Players.Clear();

            View.TweenService.Remove(tween);
        }

        public void Refresh()
        {
            for (int i = 0; i < Players.Count; i++)
            {
                // Resets each player's counters and pending requests; queued sounds are kept.
                Players[i].Refresh();
            }
        }

        private void Update(float deltaTime)
        {
            for (int i = 0; i < Players.Count; i++)
            {
                Players[i].Update(deltaTime);
            }
        }

        private IRushSoundQueuePlayer CreateRushQueuePlayer()
        {
            rushQueuePlayer = Pool<RushSoundQueuePlayer>.Create().Init(View);
            Players.Add(rushQueuePlayer);

            return rushQueuePlayer;
        }

        private IMainSoundQueuePlayer CreateMainQueuePlayer()
        {
            mainQueuePlayer = Pool<MainSoundQueuePlayer>.Create().Init(View);
            Players.Add(mainQueuePlayer);

            return mainQueuePlayer;
        }

        private IBounceSoundQueuePlayer CreateBounceSoundQueuePlayer()
        {
            bounceQueuePlayer = Pool<BounceSoundQueuePlayer>.Create().Init(View);
            Players.Add(bounceQueuePlayer);

            return bounceQueuePlayer;
        }

        private ISingleSoundPlayer CreateBlockadeSingleSoundPlayer()
        {
            blockadePlayer = Pool<BlockadeSingleSoundPlayer>.Create().Init(View);
            Players.Add(blockadePlayer);

            return blockadePlayer;
        }

        private ISingleSoundPlayer CreateSmogSingleSoundPlayer()
        {
            smogPlayer = Pool<SmogSingleSoundPlayer>.Create().Init(View);
            Players.Add(smogPlayer);

            return smogPlayer;
        }

        private ISingleSoundPlayer CreateStakeSingleSoundPlayer()
        {
            stakePlayer = Pool<StakeSingleSoundPlayer>.Create().Init(View);
            Players.Add(stakePlayer);

            return stakePlayer;
        }

        private ISingleSoundPlayer CreateWreckSingleSoundPlayer()
        {
            wreckPlayer = Pool<WreckSingleSoundPlayer>.Create().Init(View);
            Players.Add(wreckPlayer);

            return wreckPlayer;
        }
    }
}
