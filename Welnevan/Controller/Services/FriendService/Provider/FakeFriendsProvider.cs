/*
 * Caches both lists per level for the session. Each list is drawn from its own System.Random,
 * seeded with the install seed plus the level times a salt, so the map draw and the rank draw
 * differ from each other. The stored seed is loaded on first use, or created and saved if storage
 * holds none.
 */
using System.Collections.Generic;
using Welnevan.Model.Friend;

namespace Welnevan.Controller.Services.FriendService.Provider
{
    /// <summary>
    /// Made-up players that keep the map and the level ranks from looking empty. They follow from a seed
    /// drawn once per install (FakeFriendsSeed, kept in local storage) and the level, so a level always
    /// shows the same ones. Their avatars are numbered pictures on the static host (avatars/fake_N.jpg).
    /// </summary>
    public class FakeFriendsProvider : IFakeFriendsProvider
    {
        private const int AvatarCount = 20;
        private const int RankFriendCount = 3;
        private const int MaxMapFriends = 2;
        /// <summary>
        /// Multiplied by the level and added to the seed. Example: with seed 1000 at level 3, the
        /// map draw is seeded with 24757 and the rank draw with 315187.
        /// </summary>
        private const int MapSalt = 7919;
        private const int RankSalt = 104729;

        private readonly ICarServices Services;
        private readonly Dictionary<int, List<FakeFriend>> LevelToFakeFriends = new Dictionary<int, List<FakeFriend>>();
        private readonly Dictionary<int, List<FakeFriend>> LevelToFakeRankFriends = new Dictionary<int, List<FakeFriend>>();
        private FakeFriendsSeed seed;

        public FakeFriendsProvider(ICarServices services)
        {
            Services = services;
        }

        public List<FakeFriend> GetFakeFriends(int level)
        {
            List<FakeFriend> friends;
            if (!LevelToFakeFriends.TryGetValue(level, out friends))
            {
                var random = new System.Random(Seed.Seed + level * MapSalt);
                // The count is drawn first, from 0 to MaxMapFriends inclusive. The same generator
                // then supplies the avatars and names, so the order of draws fixes the result.
                friends = Create(level, random.Next(MaxMapFriends + 1), random);
                LevelToFakeFriends.Add(level, friends);
            }
            return friends;
        }

        public List<FakeFriend> GetFakeRankFriends(int level)
        {
            List<FakeFriend> friends;
            if (!LevelToFakeRankFriends.TryGetValue(level, out friends))
            {
                var random = new System.Random(Seed.Seed + level * RankSalt);
                friends = Create(level, RankFriendCount, random);
                LevelToFakeRankFriends.Add(level, friends);
            }
            return friends;
        }

        private List<FakeFriend> Create(int level, int count, System.Random random)
        {
            var friends = new List<FakeFriend>(count);
            var usedAvatars = new HashSet<int>();
            for (int i = 0; i < count; i++)
            {
                int avatar = random.Next(AvatarCount);
                // On a clash the avatar moves to the next number, wrapping at AvatarCount; for
                // example, with 19 taken a draw of 19 becomes 0. With at most 3 friends against 20
                // avatars, a free one is always found.
                while (!usedAvatars.Add(avatar))
                {
                    avatar = (avatar + 1) % AvatarCount;
                }
                // The suffix runs from 999 to 99999998, because the upper bound of Next is
                // exclusive.
                string name = Services.TranslationService.Translate("SetName_PlaceholderName") + random.Next(999, 99999999);
                friends.Add(new FakeFriend(level, GetAvatarUrl(avatar), name));
            }
            return friends;
        }

        private string GetAvatarUrl(int avatar)
        {
            // A missing staticUrl gives a relative path. A slash is added only when a host is set
            // and does not already end in one.
            var staticUrl = Services.Parameters.staticUrl ?? string.Empty;
            if (staticUrl.Length > 0 && !staticUrl.EndsWith("/"))
            {
                staticUrl += "/";
            }
            return staticUrl + "avatars/fake_" + avatar + ".jpg";
        }

        private FakeFriendsSeed Seed
        {
            get
            {
                if (seed == null)
                {
                    // A load that yields null is treated the same as a missing entry.
                    if (Services.LocalStorageService.DoesExist<FakeFriendsSeed>())
                    {
                        seed = Services.LocalStorageService.Load<FakeFriendsSeed>();
                    }
                    if (seed == null)
                    {
                        // The seed is drawn once, between 1 and int.MaxValue/2 - 1, and saved at
                        // once so later sessions load the same value.
                        seed = new FakeFriendsSeed(new System.Random().Next(1, int.MaxValue / 2));
                        Services.LocalStorageService.Save(seed);
                    }
                }
                return seed;
            }
        }
    }
}
