using System.Collections.Generic;
using Welnevan.Controller.Services.FriendService.Provider;
using Welnevan.Model.Friend;

namespace Welnevan.Controller.Services.FriendService
{
    /// <summary>
    /// The player's Facebook friends who play the game, filled by VerifyFriendsPromise (FacebookUpdater) and
    /// emptied on log-out: by id, by the level they stand at on the map, and the ones that may be asked for
    /// lives now (no request sent to them that has not yet expired). Fake friends fill the map and the ranks.
    /// </summary>
    public class FriendService : IFriendService
    {
        private readonly ICarServices Services;

        public FriendService(ICarServices services)
        {
            Services = services;
            // The collections are created once here and never replaced, so references other code
            // holds stay valid.
            LevelToFriends = new Dictionary<int, List<Friend>>();
            GameFriends = new List<Friend>();
            IdToFriend = new Dictionary<string, Friend>();
            FakeFriendsProvider = new FakeFriendsProvider(services);
        }

        public Dictionary<int, List<Friend>> LevelToFriends { get; private set; }

        public IFakeFriendsProvider FakeFriendsProvider { get; private set; }

        public List<Friend> GameFriends { get; private set; }

        public Dictionary<string, Friend> IdToFriend { get; private set; }

        public List<Friend> GetRequestableFriends()
        {
            var sent = Services.RequestService.SentRequestsModel;
            var now = Services.TimeService.Time;
            var result = new List<Friend>();
            for (int i = 0; i < GameFriends.Count; i++)
            {
                long expireTime;
                // A friend is skipped only while a sent request has not expired; an expiry equal
                // to now counts as expired. With no SentRequestsModel every game friend is
                // returned.
                if (sent != null && sent.IdToExpireTime.TryGetValue(GameFriends[i].playerId, out expireTime) && expireTime > now)
                {
                    continue;
                }
                result.Add(GameFriends[i]);
            }
            return result;
        }

        public Friend GetFriend(string id)
        {
            Friend friend;
            // A null id returns null instead of reaching the dictionary, which would throw on a
            // null key.
            if (id != null && IdToFriend.TryGetValue(id, out friend))
            {
                return friend;
            }
            return null;
        }

        public string GetFriendsIds(string seperator)
        {
            var ids = new string[GameFriends.Count];
            for (int i = 0; i < GameFriends.Count; i++)
            {
                ids[i] = GameFriends[i].playerId;
            }
            // Ids come in GameFriends order. No friends gives an empty string.
            return string.Join(seperator, ids);
        }
    }
}
