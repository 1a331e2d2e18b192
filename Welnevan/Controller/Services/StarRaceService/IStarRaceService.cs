/*
 * Updatable star-race root that groups a timed-event manager of StarRace with a player, qualifier,
 * rank provider, sender and result presenter. GainedStars is read-write, and OnWon takes a board
 * position and a new score. GetStars and FormatStars return strings, the latter from an int.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Objects;
using Welnevan.Controller.Services.TimedEventService;

namespace Welnevan.Controller.Services.StarRaceService
{
	public interface IStarRaceService : Updatable
	{
		ITimedEventManager<StarRace> Manager { get; }
		IStarRacePlayer Player { get; }
		IStarRaceQualifier Qualifier { get; }
		IStarRaceRankProvider RankProvider { get;}
		IStarRaceRankSender Sender { get; }
		IStarRaceResultPresenter Presenter { get; }

		int GainedStars { get; set; }
		bool IsActive { get; }

		StarRace GetStarRace();
		void Refresh();
		string GetStars();
		string FormatStars(int value);
		void OnWon(int boardPosition, int newScore);
	}
}
