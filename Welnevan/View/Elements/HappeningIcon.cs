/*
 * Supplies the Happening settings to the shared timed contest icon: the manager whose contest and
 * countdown decide whether the icon is shown, the pooled prefab name, the left icon container as
 * parent, and the child paths for the button and title. A click logs an analytics event with the
 * current contest and then opens the Happening view.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View.Elements
{
    public class HappeningIcon : TimedContestIcon<Happening>, ICarViewElement
    {
        public string Name { get { return "HappeningIcon"; } }

        public HappeningIcon(ICarServices services) : base(services)
        {
        }

        protected override ITimedEventManager<Happening> Manager
        {
            get { return Services.HappeningService.Manager; }
        }

        protected override string PrefabPath
        {
            get { return "IconEventWindow"; }
        }

        protected override Transform Parent
        {
            get { return Services.CarView.LeftIconContainer; }
        }

        protected override string ButtonPath
        {
            get { return "IconDailySpin/IconDailySpin/Button"; }
        }

        protected override string TitlePath
        {
            get { return "IconDailySpin/DailySpin_Text"; }
        }

        protected override string TitleLockit
        {
            get { return "Event_Title"; }
        }

        protected override void OnClicked()
        {
            // The contest is read from the same service manager that Manager returns, so the
            // logged contest is the one the icon is showing.
            Services.AnalyticsService.Helper.Happening(Services.HappeningService.Manager.Contest, "EventIconClick");
            Services.ViewService.ShowHappening().Show();
        }
    }
}
