/*
 * A game background fixed to the event board background prefab, otherwise identical to
 * GameBackground.
 */
using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View.Game.Background
{
    public class HappeningGameBackground : GameBackground
    {
        public HappeningGameBackground(IApplicationServices services, Transform parent) :
            base(services, parent, "Board/BoardEventBgMain")
        {
        }
    }
}
