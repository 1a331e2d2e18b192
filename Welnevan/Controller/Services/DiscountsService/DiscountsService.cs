using System.Collections.Generic;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.DiscountsService
{
    /// <summary>
    ///     Class <c>DiscountsService</c> is a service that used to work with discounts and discounts rewards
    /// </summary>
    [LogAttributes("DiscountsService")]
    public class DiscountsService : IDiscountsService
    {
        /// <summary>
        /// Invoked when server sends discount and all its rewards
        /// </summary>
        public event System.Action OnDiscountsSet;
        
        /// <summary>
        /// Holds <c>Services</c> collection
        /// </summary>
        private readonly IApplicationServices Services;

        /// <summary>
        ///     Holds <c>Discounts</c> representation 
        /// </summary>
        public Discounts Discounts { get; set; }
        
        /// <summary>
        ///     Switched on when new discounts with rewards were received
        /// </summary>
        public bool DiscountsSet { get; private set; }

        /// <summary>
        ///     Inject <c>Services</c>
        /// </summary>
        public DiscountsService(IApplicationServices services)
        {
            Services = services;
        }

        /// <summary>
        ///     Method tries to load cached data
        /// </summary>
        public void Load()
        {
            // Whatever storage returns is kept, and Init still marks the discounts as set and
            // fires the event.
            Discounts = Services.LocalStorageService.Load<Discounts>();
            Init();
        }

        /// <summary>
        ///     Method returns discount pack with all rewards 
        /// </summary>
        /// <param name="pack">discount pack</param>
        /// <returns>Discount pack with rewards</returns>
        public List<Reward> GetPackRewards(IRewardPack<Reward> pack)
        {
            // Rewards are resolved once per pack and kept on it, so a later Replace does not
            // refresh a pack already asked for.
            return GetRewards(pack, Discounts.DiscountPackRewards);
        }

        /// <summary>
        ///     Method returns all PROMO packs
        /// </summary>
        /// <returns>List of packs with rewards ids and prices</returns>
        public List<PromoProduct> GetPromoProducts()
        {
            return Discounts.PromoPack;
        }

        /// <summary>
        ///     Method gets discount pack by pack id
        /// </summary>
        /// <param name="id">Discount pack id</param>
        /// <returns>Discount pack with rewards ids and prices</returns>
        public DiscountPack GetDiscountPack(int id)
        {
            // The first pack with the id wins; the result is null when none has it.
            for (var i = 0; i < Discounts.DiscountPack.Count; i++)
            {
                if (Discounts.DiscountPack[i].Id == id)
                {
                    return Discounts.DiscountPack[i];
                }
            }

            return null;
        }

        /// <summary>
        ///     Generic method for getting packs rewards
        /// </summary>
        /// <param name="pack">Pack with rewards ids</param>
        /// <param name="list">Rewards to look in</param>
        /// <param name="shouldSort">Flag showing should the collection be sorted</param>
        /// <typeparam name="T">Reward type</typeparam>
        private List<T> GetRewards<T>(IRewardPack<T> pack, IList<T> list, bool shouldSort = true) where T : Reward
        {
            // A cached list comes back as the same instance and shouldSort is ignored, so changing
            // that list changes what later callers get.
            if (pack.PackRewards != null)
            {
                return pack.PackRewards;
            }

            var rewards = GetRewards(pack.Rewards, list);
            if (shouldSort)
            {
                // Sorts by position, not by the order of the ids. List.Sort may swap rewards of
                // equal position.
                rewards.Sort((a, b) => a.position.CompareTo(b.position));
            }

            pack.PackRewards = rewards;
            return rewards;
        }

        /// <summary>
        ///     Method finds all rewards in source collection by it`s ids for original pack
        /// </summary>
        /// <param name="packRewards">Pack with rewards</param>
        /// <param name="list">Rewards to look in</param>
        /// <typeparam name="T">Reward type</typeparam>
        /// <returns>List of rewards</returns>
        public List<T> GetRewards<T>(List<int> packRewards, IList<T> list) where T : Reward
        {
            // Order follows the pack's ids, then the source list: ids [3, 1] give reward 3, then
            // reward 1. An id not found adds nothing, and a repeated id adds its reward again.
            var result = new List<T>();
            for (var i = 0; i < packRewards.Count; i++)
            {
                foreach (var reward in list)
                {
                    if (reward.Id == packRewards[i])
                    {
                        result.Add(reward);
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///     Method replaces current discounts with new ones,
        ///     sent by server.
        /// </summary>
        /// <param name="value">New discounts JSON in string</param>
        public void Replace(string value)
        {
            // Memory is set first. Then the raw string is stored so the next Load reads the same
            // discounts, and then listeners are told.
            Discounts = JSON.Parse<Discounts>(value);
            Services.LocalStorageService.Save<Discounts>(value);
            Init();
        }

        /// <summary>
        ///     Method marks discounts as set and sends a message
        ///     about its replacement to all subscribed objects
        /// </summary>
        public void Init()
        {
            // Set before the event so that handlers see DiscountsSet as true.
            DiscountsSet = true;
            OnDiscountsSet?.Invoke();
        }
    }
}
