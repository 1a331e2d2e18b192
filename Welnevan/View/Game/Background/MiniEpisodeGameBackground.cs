/*
 * A game background fixed to the mini-episode board background prefab, otherwise identical to
 * GameBackground.
 */
using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View.Game.Background
{
    public class MiniEpisodeGameBackground: GameBackground
    {
        public MiniEpisodeGameBackground(IApplicationServices services, Transform parent) :
            base(services, parent, "Board/BoardMiniEpisodeBgMain")
        {
        }
    }
}
