/*
 * Declares two ways to get a list of FakeFriend for a given int level.
 */
using System.Collections.Generic;
using Welnevan.Model.Friend;

namespace Welnevan.Controller.Services.FriendService.Provider
{
    public interface IFakeFriendsProvider
    {
        List<FakeFriend> GetFakeFriends(int level);
        List<FakeFriend> GetFakeRankFriends(int level);
    }
}
