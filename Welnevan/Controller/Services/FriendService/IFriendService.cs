/*
 * Declares friend data in several shapes: an int-keyed map to friend lists, a string id map, a
 * game-friend list, a fake-friends provider, and ids joined by a given separator.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.FriendService.Provider;
using Welnevan.Model.Friend;

namespace Welnevan.Controller.Services.FriendService
{
    public interface IFriendService
    {
        Dictionary<int, List<Friend>> LevelToFriends { get; }
        IFakeFriendsProvider FakeFriendsProvider { get; }
        List<Friend> GameFriends { get; }
        List<Friend> GetRequestableFriends();
        Friend GetFriend(string id);
        Dictionary<string, Friend> IdToFriend { get; }
        string GetFriendsIds(string seperator);
    }
}
