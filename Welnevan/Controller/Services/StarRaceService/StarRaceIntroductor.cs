/*
 * Gives the generic timed-event introductor the star race's specifics: the prefs key that records
 * when the intro was last shown, the contest currently held by the star race manager, the
 * introductor's place in the entrance order, and the intro popup to open.
 */
using Welnevan.Controller.Services.EntranceService;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.StarRaceService
{
    public class StarRaceIntroductor : TimedEventIntroductor<StarRace>
    {
        public StarRaceIntroductor(ICarServices services) : base(services)
        {
        }

        protected override string LastShowTimePrefKey
        {
            get { return PlayerPrefsConfig.STAR_RACE_INTRO_LAST_SHOW_TIME; }
        }

        protected override StarRace TimedEvent
        {
            get { return Services.StarRaceService.Manager.Contest; }
        }

        protected override EntranceOrder Order
        {
            get { return EntranceOrder.StarRaceIntroductor; }
        }

        protected override void Show()
        {
            Services.PopupService.ShowStarRaceIntro();
        }
    }
}
