/*
 * Root object of one player's saved state. It gathers identity, progress, stats, unlocks, boosts,
 * promos, spins, event progress, analytics and payments. Every section starts as an empty object
 * or list, so a new state has no null sections.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Player
{
    public class GameState
    {
        public string identityId;
        public int testId;
        public string name;
        public int transactionCount;
        public PlayerPogress playerProgress = new PlayerPogress();
        public GamerStats stats = new GamerStats();
        public Unlocks unlocks = new Unlocks();
        public Boosts boosts = new Boosts();
        public Promos promos = new Promos();
        public SpinResults spins = new SpinResults();
        public HappeningProgress happeningProgress = new HappeningProgress();
        public MiniEpisodeProgress miniEpisodeProgress = new MiniEpisodeProgress();
        /// <summary>
        /// The star race progress is stored using the general TimedContestProgress type.
        /// </summary>
        public TimedContestProgress starRaceProgress = new TimedContestProgress();
        public FreeBoostProgress freeBoostProgress = new FreeBoostProgress();
        /// <summary>
        /// A list, because several free boosts can be active at once, each with its own timing.
        /// </summary>
        public List<ActiveFreeBoost> activeFreeBoosts = new List<ActiveFreeBoost>();
        public MegaboostProgress megaboostProgress = new MegaboostProgress();
        public List<ActiveMegaboost> activeMegaboost = new List<ActiveMegaboost>();
        public PlayerAnalytics PlayerAnalytics = new PlayerAnalytics();
        public List<PaymentHistory> PaymentHistories = new List<PaymentHistory>();
    }
}
