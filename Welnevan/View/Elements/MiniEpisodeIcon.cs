/*
 * Supplies the mini episode settings to the shared timed contest icon: its manager, pooled prefab,
 * left container parent, button and title paths, and title key. A click logs an analytics event
 * with the current contest and opens the mini episode view.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View.Elements
{
    public class MiniEpisodeIcon : TimedContestIcon<MiniEpisode>, ICarViewElement
    {
        public string Name { get { return "MiniEpisodeIcon"; } }

        public MiniEpisodeIcon(ICarServices services) : base(services)
        {
        }

        protected override ITimedEventManager<MiniEpisode> Manager
        {
            get { return Services.MiniEpisode.Manager; }
        }

        protected override string PrefabPath
        {
            get { return "IconMiniEpisode"; }
        }

        protected override Transform Parent
        {
            get { return Services.CarView.LeftIconContainer; }
        }

        protected override string ButtonPath
        {
            get { return "IconMiniEpisode/Button"; }
        }

        protected override string TitlePath
        {
            get { return "IconMiniEpisode/Button/MiniEpisode_Text"; }
        }

        protected override string TitleLockit
        {
            get { return "MiniEpisode_Title"; }
        }

        protected override void OnClicked()
        {
            // The result of ShowMiniEpisode is cast to IBaseCarView before Show is called. The
            // cast throws if the returned view does not implement that interface.
            Services.AnalyticsService.Helper.MiniEpisode(Services.MiniEpisode.Manager.Contest, "MiniEpisodeIconClicked");
            ((IBaseCarView)Services.ViewService.ShowMiniEpisode()).Show();
        }
    }
}
