/*
 * Mini-episode service that is Updatable: it exposes a timed-event manager of MiniEpisode, a
 * reward and an int level, plus four parameterless actions.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.MiniEpisodeService
{
	public interface IMiniEpisodeService : Updatable
	{
		ITimedEventManager<MiniEpisode> Manager { get; }
		IMiniEpisodeReward Reward { get; }
		int Level { get; }

		void Refresh();
		void Play();
		void Win();
		void Shown();
	}
}
