using Welnevan.Controller.Services;
using Welnevan.Model.Friend;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>A Facebook friend's picture on the map, on the node of the friend's level.</summary>
    public class FriendMapAvatar : MapAvatar
    {
        public const string Prefab = "FriendMapAvatar";

        public FriendMapAvatar(ICarServices services, Friend friend, GameObject parent, int slot)
            : base(services, Prefab, friend.url, parent, slot)
        {
            // Appends the friend's name, so each friend's avatar can be told apart in the
            // hierarchy.
            Go.name = Prefab + "_" + friend.name;
        }
    }
}
