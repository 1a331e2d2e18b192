/*
 * Queues Facebook friends, sends their ids to the game server for verification and merges the
 * verified players into the friend service's maps. Add fills the queue and Execute sends it. A
 * successful response creates or updates Friend entries in IdToFriend, GameFriends and the level
 * buckets of LevelToFriends, and then the queue is cleared. A failed request keeps the queue, so
 * the next run sends those friends again together with any new ones.
 */
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Utils.Executor;
using Welnevan.Model.Player;
using System;
using System.Collections.Generic;

using Friend = Welnevan.Model.Friend.Friend;

namespace Welnevan.Controller.Services.FacebookService.Updater.Promises
{
    public class VerifyFriendsPromise : IPromise
    {
        public event Action OnDone;

        public event Action OnBroke;

        /// <summary>
        /// Queue of friends waiting for verification, keyed by Facebook id and emptied after each
        /// successful verification.
        /// </summary>
        private readonly Dictionary<string, CarFbFriend> FbFriends = new Dictionary<string, CarFbFriend>();

        private readonly ICarServices Services;

        public VerifyFriendsPromise(ICarServices services)
        {
            Services = services;
        }

        public void Execute()
        {
            // With nothing queued, the step succeeds without sending a request.
            if (FbFriends.Count == 0)
            {
                OnDone();
            }
            else
            {
                DownloadFriends();
            }
        }

        public void Add(List<CarFbFriend> friends)
        {
            if (friends != null)
            {
                for (int i = 0; i < friends.Count; i++)
                {
                    var friend = friends[i];
                    // Duplicates are checked only against the current queue; after a clear, the
                    // same friend is queued again and reported to the data store again.
                    if (!FbFriends.ContainsKey(friend.id))
                    {
                        Services.DataStoreService.FacebookFriend(friend.id);
                        FbFriends.Add(friend.id, friend);
                    }
                }
            }
        }

        private void DownloadFriends()
        {
            Services.HttpService.Send(new GetFriendsRequest(GetFriendIds()),
                            OnVerifyFriendSuccess, OnVerifyFriendFail);
        }

        private void OnVerifyFriendSuccess(GetFriendsRequest response)
        {
            var levelToFriends = Services.FriendService.LevelToFriends;
            var idToFriend = Services.FriendService.IdToFriend;

            for (int i = 0; i < response.Friends.Count; i++)
            {
                VerifiedFriend carFriend = response.Friends[i];

                // int.Parse throws if the server's level text is not a whole number.
                int level = int.Parse(carFriend.Level);
                Friend friend = null;
                if (idToFriend.TryGetValue(carFriend.Id, out friend))
                {
                    UpdateFriend(levelToFriends, friend, level);
                }
                else
                {
                    CreateFriend(carFriend.Id, level, GetLevelList(levelToFriends, level));
                }
            }
            Finish();
        }

        private void CreateFriend(string playerId, int level, List<Friend> value)
        {
            // Expects every returned id to have been queued; an id missing from FbFriends makes
            // this indexer throw.
            var fbUser = FbFriends[playerId];

            var friend = new Friend();
            SetFriendValues(playerId, level, fbUser, friend);

            value.Add(friend);
            Services.FriendService.GameFriends.Add(friend);
            Services.FriendService.IdToFriend.Add(playerId, friend);
        }

        private void UpdateFriend(Dictionary<int, List<Friend>> levelToFriends, Friend currentFriend, int level)
        {
            if (currentFriend.levelProgress != level)
            {
                // Relies on every known friend sitting in the bucket for its current
                // levelProgress. For example, a friend at level 3 reported at 5 is removed from
                // bucket 3 and added to bucket 5, which is created if missing; the now-empty
                // bucket 3 stays.
                levelToFriends[currentFriend.levelProgress].Remove(currentFriend);
                GetLevelList(levelToFriends, level).Add(currentFriend);
            }

            SetFriendValues(currentFriend.playerId, level, FbFriends[currentFriend.playerId], currentFriend);
        }

        private void OnVerifyFriendFail(int code)
        {
            OnBroke();
        }

        private void Finish()
        {
            OnDone();
            // Clearing only after success means the next Execute does nothing until new friends
            // are added.
            FbFriends.Clear();
        }

        private List<string> GetFriendIds()
        {
            var result = new List<string>();
            // Ids are listed in dictionary enumeration order.
            foreach (var item in FbFriends.Keys)
            {
                result.Add(item);
            }
            return result;
        }

        private List<Friend> GetLevelList(Dictionary<int, List<Friend>> levelToFriends, int level)
        {
            List<Friend> value = null;
            // Gets the bucket or creates it, so callers can always add to the returned list.
            levelToFriends.TryGetValue(level, out value);
            if (value == null)
            {
                value = new List<Friend>();
                levelToFriends.Add(level, value);
            }
            return value;
        }

        /// <summary>
        /// Overwrites id, level, picture URL and name and leaves the other Friend fields as they
        /// are.
        /// </summary>
        private void SetFriendValues(string playerId, int level, CarFbFriend fbUser, Friend friend)
        {
            friend.playerId = playerId;
            friend.levelProgress = level;
            friend.url = fbUser.picture.data.url;
            friend.name = fbUser.name;
        }
    }
}
