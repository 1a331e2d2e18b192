using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>A made-up player's picture on the map, so that the map looks lived in without friends.</summary>
    public class FakeMapAvatar : MapAvatar
    {
        public const string Prefab = "FriendMapAvatar";

        public FakeMapAvatar(ICarServices services, string url, GameObject parent, int slot)
            : base(services, Prefab, url, parent, slot)
        {
            // Renamed after the base has built it, so in the hierarchy it can be told apart from
            // real friends sharing the prefab.
            Go.name = "FakeMapAvatar";
        }
    }
}
