/*
 * A Destroyable controller that exposes a new-episode flag, the episode banner and the episode
 * key, and has an Init step.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.MapService
{
    public interface IEpisodesController : Destroyable
    {
        bool NewEpisode { get; }
        
        IEpisodeBanner Banner { get; }
        
        IEpisodeKey Key { get; }
        
        void Init();
    }
}
