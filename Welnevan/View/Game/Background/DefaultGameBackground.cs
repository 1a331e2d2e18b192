/*
 * A game background whose prefab path is supplied by the caller, with no behaviour beyond
 * GameBackground.
 */
using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View.Game.Background
{
    public class DefaultGameBackground : GameBackground
    {
        public DefaultGameBackground(IApplicationServices services, Transform parent, string backgroundPrefab) : base(services, parent, backgroundPrefab)
        {
        }
    }
}
