using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>The player's picture on the map, on the node of the level the player is at.</summary>
    public class PlayerMapAvatar : MapAvatar
    {
        public const string Prefab = "PlayerMapAvatar";

        /// <summary>
        /// A null player is allowed. The base then gets a null picture url.
        /// </summary>
        public PlayerMapAvatar(ICarServices services, Welnevan.Model.Player.Player player, GameObject parent, int slot)
            : base(services, Prefab, player == null ? null : player.url, parent, slot)
        {
            Go.name = Prefab;
        }
    }
}
