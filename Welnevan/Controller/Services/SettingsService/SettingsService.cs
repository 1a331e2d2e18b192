/*
 * Holds the game's static configuration, a Settings object parsed from JSON, and answers lookups
 * into it. Load reads the settings from local storage, and Replace parses a new JSON string and
 * stores it. Both then run Init, which marks the content as set, hands the boards to the board
 * provider, feeds the Lockit entries to the translation service and raises OnSettingsSet so
 * listeners can read their values. Until one of them has run, Content is null and every getter
 * that reads it throws. Reward and child lists built from packs are computed once and cached on
 * the pack object itself.
 */
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Controller.Services.SettingsService.Provider;
using Welnevan.Model;
using Welnevan.Model.Contest;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Notifications;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Static;
using Welnevan.Model.Tutorial;
using Welnevan.Model.Translations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Welnevan.Controller.Services.SettingsService
{
    [LogAttributes("SettingsService")]
    public class SettingsService : ISettingsService
    {
        readonly IApplicationServices Services;
        /// <summary>
        /// Raised at the end of every Init, that is after each Load or Replace. FreeSpinManager
        /// uses it to refresh its cached Parameters.
        /// </summary>
        public event Action OnSettingsSet;

        public Settings Content { get; set; }
        /// <summary>
        /// Set to true by the first Init and never reset here, so it shows that Content has been
        /// loaded at least once.
        /// </summary>
        public bool ContentSet { get; private set; }
        public IBoardProvider BoardProvider { get; set; }

        public SettingsService(IApplicationServices services)
        {
            Services = services;

            BoardProvider = new BoardProvider();
        }

        /// <summary>
        /// Only the first Parameters entry is used, and an empty collection makes this throw.
        /// </summary>
        public Parameters GetParameters()
        { return Content.Parameters[0]; }

        public BranchObject GetBranchObject()
        { return Content.BranchObject[0]; }

        public Collection<Car> GetCars()
        { return Content.Car; }

        public Collection<Score> GetScores()
        { return Content.Points; }

        public Collection<MultiplyHit> GetMultiplyHits()
        { return Content.MultiplyHit; }

        public List<Target> GetTargets()
        { return Content.Targets; }

        public Collection<Blocker> GetBlockers()
        { return Content.Blocker; }

        public List<Boost> GetBoosts()
        { return Content.Boosts; }

        public Collection<Request> GetRequests()
        { return Content.requestTypes; }

        public Collection<ComboText> GetComboTexts()
        { return Content.ComboText; }

        public Collection<ContinuesPack> GetContinuesPacks()
        { return Content.ContinuesPack; }

        public List<ExtendedContinuesPack> GetExtendedContinuesPacks()
        { return Content.ExtendedContinuesPack; }

        public Collection<Lockit> GetLockits()
        { return Content.Lockit; }

        public Collection<SpinReward> GetRewards()
        { return Content.Rewards; }

        /// <summary>
        /// Returns a filtered copy, so the stored PricelistPack is left untouched. A product stays
        /// when it targets PayerType.All or the player's payer type, and the current level lies
        /// within minLevel..maxLevel inclusive. For example, at level 5 a product with minLevel 3
        /// and maxLevel 5 stays, while one with minLevel 6 is removed.
        /// </summary>
        public List<PricelistProduct> GetPricelistProducts()
        {
            var type = Services.GameStateService.GetPayerType();
            var level = Services.GameStateService.Level;

            var products = new List<PricelistProduct>(Content.PricelistPack);
            products.RemoveAll((PricelistProduct product) =>
            {
                if((product.target == PayerType.All || product.target == type) && (level <= product.maxLevel && level >= product.minLevel))
                    return false;

                return true;
            });

            return products;
        }

        public List<Episode> GetEpisodes()
        { return Content.Episodes; }

        public List<BoardDifficulty> GetBoardsDifficulty()
        { return Content.BoardsDifficulty; }

        /// <summary>
        /// Linear search that returns the first pop-up for the board, or null when none matches.
        /// </summary>
        public TutorialPopupData GetPopupTutorial(int boardId)
        {
            for(int i = 0; i < Content.TutorialPopup.Count; i++)
                if(Content.TutorialPopup[i].board == boardId)
                    return Content.TutorialPopup[i];

            return null;
        }

        public BoostPopup GetBoostPopup(BoostType boostType)
        {
            // The type is mapped through BoostUtils.AbsoluteBoost first, so pop-ups are matched
            // against the mapped type rather than the one passed in.
            boostType = BoostUtils.AbsoluteBoost(boostType);
            for(int i = 0; i < Content.BoostPackWindow.Count; i++)
                if(Content.BoostPackWindow[i].type == boostType)
                    return Content.BoostPackWindow[i];
            return null;
        }

        public Request GetRequestByType(REQUEST_TYPE type)
        {
            for(int i = 0; i < Content.requestTypes.Count; i++)
                if(Content.requestTypes[i].alias.Equals(type.ToString()))
                    return Content.requestTypes[i];

            return null;
        }

        public BoostPack GetBoostPack(int boostPack)
        {
            for(int i = 0; i < Content.BoostPack.Count; i++)
                if(Content.BoostPack[i].Id == boostPack)
                    return Content.BoostPack[i];

            return null;
        }

        public Notification GetNotification(NotificationType notificationType)
        {
            // Notifications is the only list checked for null here; the other lookups assume their
            // lists exist.
            if(Content.Notifications == null)
                return null;

            for(int i = 0; i < Content.Notifications.Count; i++)
                if(Content.Notifications[i].type == notificationType)
                    return Content.Notifications[i];
            return null;
        }

        /// <summary>
        /// The string is parsed before anything is assigned or saved, so input that fails to parse
        /// throws and leaves both Content and the stored copy unchanged.
        /// </summary>
        public void Replace(string value)
        {
            Content = JSON.Parse<Settings>(value);
            Services.LocalStorageService.Save<Settings>(value);

            Init();
        }

        /// <summary>
        /// Sorting is turned off here, so happening rewards keep the order of the pack's ids;
        /// continues-pack rewards are sorted by position.
        /// </summary>
        public List<NamedReward> GetHappeningRewards(IRewardPack<NamedReward> pack)
        { return GetRewards<NamedReward>(pack, Content.EventRewards, false); }

        public List<Reward> GetContinuesPackRewards(IRewardPack<Reward> pack)
        { return GetRewards<Reward>(pack, Content.ContinuesPackRewards); }

        public void Load()
        {
            Content = Services.LocalStorageService.Load<Settings>();

            Init();
        }

        public Target FindTarget(int target)
        { return Content.Targets.Find(t => t.Id == target); }

        public Gatekeeper GetGatekeeper()
        { return Content.Gatekeeper[0]; }

        public List<Happening> GetHappenings()
        { return Content.Event; }

        /// <summary>
        /// Linear search by Id; a null list or no match gives null.
        /// </summary>
        public T Get<T>(int id, IList<T> list) where T : CarStaticData
        {
            for(int i = 0; list != null && i < list.Count; i++)
            {
                if(list[i].Id == id)
                    return list[i];
            }
            return null;
        }

        public List<NamedReward> GetQualificationRewards(TimedContestEvent contest)
        { return GetRewards<NamedReward>(contest, Content.ContestReward); }
        public List<ContestRewards> GetContestRewards(TimedContestEvent contest)
        { return GetChildren<ContestRewards>(contest, Content.ContestRewards); }

        public List<NamedReward> GetRewardsFromContest(ContestRewards pack)
        { return GetRewards<NamedReward>(pack, Content.ContestReward); }

        /// <summary>
        /// Builds the result in the order of packRewards and scans the whole list for each id.
        /// Every matching reward is added, and a repeated id adds it again: ids [4, 2, 4] give
        /// rewards 4, 2, 4. Ids with no match are skipped.
        /// </summary>
        public List<T> GetRewards<T>(List<int> packRewards, IList<T> list) where T : Reward
        {
            var rewards = new List<T>();
            for(int i = 0; i < packRewards.Count; i++)
            {
                foreach(T reward in list)
                    if(reward.Id == packRewards[i])
                        rewards.Add(reward);
            }

            return rewards;
        }

        /// <summary>
        /// The translation service receives a new list copied from Content.Lockit, not the
        /// settings' own collection.
        /// </summary>
        void Init()
        {
            ContentSet = true;
            BoardProvider.SetBoards(Content.Boards);

            Services.TranslationService.Init(new List<Lockit>(Content.Lockit));

            if(OnSettingsSet != null)
                OnSettingsSet();
        }

        /// <summary>
        /// Caches the result on the pack. Once PackRewards is set, later calls return it as it is,
        /// whatever list or shouldSort they pass.
        /// </summary>
        List<T> GetRewards<T>(IRewardPack<T> pack, IList<T> list, bool shouldSort = true) where T : Reward
        {
            if(pack.PackRewards != null)
                return pack.PackRewards;

            var result = GetRewards<T>(pack.Rewards, list);
            if(shouldSort)
                result.Sort((T a, T b) => a.position.CompareTo(b.position));

            pack.PackRewards = result;
            return result;
        }

        /// <summary>
        /// Also caches on the parent. Children are resolved from ChildrenById in that order.
        /// List.Find returns null for an id with no match, so that entry becomes a null child
        /// rather than being skipped.
        /// </summary>
        List<T> GetChildren<T>(IParent<T> parent, List<T> childrenContainer) where T : CarStaticData
        {
            if(parent.Children != null)
                return parent.Children;

            parent.Children = new List<T>();
            for(int i = 0; i < parent.ChildrenById.Count; i++)
                parent.Children.Add(childrenContainer.Find(child => child.Id == parent.ChildrenById[i]));

            return parent.Children;
        }
    }
}
