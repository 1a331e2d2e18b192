using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.EpisodeService
{
    /// <summary>
    /// The episodes of the map, from the settings' Episodes: each has its number (episode), the
    /// height on the map where it begins (yPos, in maps: 12.5 is half-way up the 13th map), its
    /// reward and the background of its levels. A level's height comes from the settings' BoardMap
    /// (each map holds size levels from position on), so a level belongs to the last episode that
    /// begins below it. The player's episode is that of the player's level (GameStateService.Level);
    /// the next one is the episode after it, if the settings have it.
    /// </summary>
    public class EpisodeService : IEpisodeService
    {
        private readonly ICarServices Services;

        public EpisodeService(ICarServices services)
        {
            Services = services;
        }

        public int PlayerEpisode
        {
            get { return GetEpisodeNumber(Services.GameStateService.Level); }
        }

        public int NextEpisode
        {
            // This is only a number; NextEpisodeAvailable tells whether the settings hold that
            // episode.
            get { return PlayerEpisode + 1; }
        }

        public bool NextEpisodeAvailable()
        {
            return GetEpisode(NextEpisode) != null;
        }

        public Episode GetEpisode(int episode)
        {
            List<Episode> episodes = Episodes;
            for (int i = 0; i < episodes.Count; i++)
            {
                if (episodes[i] != null && episodes[i].episode == episode)
                {
                    return episodes[i];
                }
            }
            return null;
        }

        /// <summary>The background prefab of the board at that position: its episode's, else the game's default.</summary>
        public string GetBackground(int position)
        {
            Episode episode = GetEpisode(GetEpisodeNumber(position));
            if (episode != null && !string.IsNullOrEmpty(episode.background))
            {
                return episode.background;
            }
            return PrefabUtils.BOARD_BG;
        }

        private List<Episode> Episodes
        {
            get
            {
                Settings content = Services.SettingsService.Content;
                // Never null: missing settings read as no episodes.
                return content != null && content.Episodes != null ? content.Episodes : new List<Episode>();
            }
        }

        /// <summary>The number of the episode the level at that position belongs to (the first episode's when none begins below it).</summary>
        private int GetEpisodeNumber(int position)
        {
            List<Episode> episodes = Episodes;
            if (episodes.Count == 0)
            {
                // With no episodes, every level counts as episode 1.
                return 1;
            }

            float height = GetLevelHeight(position);
            Episode first = null;
            Episode current = null;
            for (int i = 0; i < episodes.Count; i++)
            {
                Episode episode = episodes[i];
                if (episode == null)
                {
                    continue;
                }
                if (first == null || episode.episode < first.episode)
                {
                    first = episode;
                }
                // The highest start not above the level wins, and with equal yPos the earlier
                // entry stays. Starts at 0 and 12.5 put a level at height 13.1 in the second
                // episode.
                if (episode.yPos <= height && (current == null || episode.yPos > current.yPos))
                {
                    current = episode;
                }
            }
            return current != null ? current.episode : first.episode;
        }

        /// <summary>The height of a level on the map, in maps: the index of its map plus its place within it.</summary>
        private float GetLevelHeight(int position)
        {
            Settings content = Services.SettingsService.Content;
            if (content == null || content.BoardMap == null)
            {
                return 0f;
            }

            // Sorts a copy, so the settings' list keeps its order.
            var maps = new List<BoardMap>(content.BoardMap);
            maps.Sort((a, b) => a.position.CompareTo(b.position));
            for (int i = 0; i < maps.Count; i++)
            {
                BoardMap map = maps[i];
                // A map of size 0 never matches, so the division below never divides by zero.
                if (position >= map.position && position < map.position + map.size)
                {
                    // Adding 0.5 takes the middle of the level's slot. In the third sorted map
                    // (index 2), at position 40 with size 20, level 45 is 2 + 5.5/20 = 2.275.
                    return i + (position - map.position + 0.5f) / map.size;
                }
            }
            if (maps.Count == 0 || position < maps[0].position)
            {
                // Below the first map the height is 0; otherwise it is the map count.
                return 0f;
            }
            return maps.Count;
        }
    }
}
