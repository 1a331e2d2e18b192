/*
 * Contract for the map's episodes: the player's and next episode numbers, episode lookup, and a
 * board's background.
 */
using Welnevan.Model.Game;

namespace Welnevan.Controller.Services.EpisodeService
{
    public interface IEpisodeService
    {
        int PlayerEpisode { get; }
        int NextEpisode { get; }
        bool NextEpisodeAvailable();
        Episode GetEpisode(int episode);
        string GetBackground(int position);
    }
}
