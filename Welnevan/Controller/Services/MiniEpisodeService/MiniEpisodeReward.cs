/*
 * Resolves a mini episode's rewards from the settings and grants them. The rewards depend on the
 * level reached: levels 3, 6 and 9 select the first, second and final reward lists. Each list is
 * resolved against the event rewards table.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.MiniEpisodeService
{
    public class MiniEpisodeReward : IMiniEpisodeReward
    {
        private readonly ICarServices Services;

        public MiniEpisodeReward(ICarServices services)
        {
            Services = services;
        }

        /// <summary>
        /// Resolves the given reward ids against the event rewards table.
        /// </summary>
        public List<NamedReward> Get(int id, List<int> rewards)
        {
            var episode = Services.SettingsService.Get(id, Services.SettingsService.Content.MiniEpisode);
            return Services.SettingsService.GetRewards(rewards, Services.SettingsService.Content.EventRewards);
        }

        public List<NamedReward> Get(int id, int level)
        {
            var episode = Services.SettingsService.Get(id, Services.SettingsService.Content.MiniEpisode);
            switch (level)
            {
                case 3:
                {
                    return Services.SettingsService.GetRewards(episode.firstRewards,
                        Services.SettingsService.Content.EventRewards);
                }
                case 6:
                {
                    return Services.SettingsService.GetRewards(episode.secondRewards,
                        Services.SettingsService.Content.EventRewards);
                }
                case 9:
                {
                    return Services.SettingsService.GetRewards(episode.rewards,
                        Services.SettingsService.Content.EventRewards);
                }
            }

            // Any other level, such as 4, has no reward and yields null.
            return null;
        }

        public void Award(int id, int level)
        {
            var episode = Services.SettingsService.Get(id, Services.SettingsService.Content.MiniEpisode);
            var rewards = Get(id, level);
            // Nothing is granted and no synchronization happens when the level has no reward.
            if (rewards == null)
                return;
            
            for (int j = 0; j < rewards.Count; j++)
            {
                // Each item is tagged with the MiniEpisode item type and the episode's name.
                Services.RewardService.AddItem(rewards[j].Type, rewards[j].quantity,
                    GaItemType.MiniEpisode, episode.name);
            }

            // Synchronizes once, after all items are added.
            Services.SynchronizeService.SynchronizeIfConnected();
        }
    }
}
