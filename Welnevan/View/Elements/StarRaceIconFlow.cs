/*
 * Decides what a click on the star race icon opens, and waits for rank data when it has to.
 * Clicked records an analytics event, then picks the result flow when the race is inactive but
 * progress is still Compete, the qualify flow when the player is qualified, and the intro popup
 * otherwise. Both waiting flows show a throbber, deactivate input, subscribe to
 * RankProvider.OnUpdate and start a delay tween. Whichever comes first, the update or the timeout,
 * hides the throbber and drops the subscription. Both flows share the single tween field.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using Welnevan.Model.Contest;
using Welnevan.Model.Game.Objects;
using System.Collections.Generic;


namespace Welnevan.View.Elements
{
    public class StarRaceIconFlow : IStarRaceIconFlow
    {
        /// <summary>
        /// This is the delay handed to TweenService.Delay before a wait gives up and shows the
        /// connect popup.
        /// </summary>
        public const float waitDelay = 5;

        private readonly ICarServices Services;

        private ITween tween;

        public StarRaceIconFlow(ICarServices services)
        {
            this.Services = services;
        }

        public void Clicked()
        {
            LogClickEvent();
            // The order of checks matters: an inactive race with progress still in Compete takes
            // precedence over qualification.
            if(!Services.StarRaceService.IsActive 
                && Services.GameStateService.GameState.starRaceProgress.state == TimedContestState.Compete)
            {
                ExecuteResultFlow();
            }
            else if(Services.StarRaceService.Qualifier.IsQualified)
            {
                ExecuteQualifyFlow();
            }
            else
            {
                Services.PopupService.ShowStarRaceIntro();
            }
        }

        private void ExecuteResultFlow()
        {
            // If the result can be shown immediately the click ends here; otherwise ranks are
            // refreshed and the flow waits for an update.
            if(!Services.StarRaceService.Presenter.ShowResultIfPossible())
            {
                Services.StarRaceService.RankProvider.RefreshIfShould();
                Services.ViewService.CarView.Throbber.Show();
                Services.InputService.Deactivate();
                Services.StarRaceService.RankProvider.OnUpdate += OnResultUpdate;
                tween = Services.TweenService.Delay(waitDelay, OnResultTimeout);
            }
        }

        private void ExecuteQualifyFlow()
        {
            // Cached ranks show the ranking popup at once. Otherwise players not yet competing are
            // qualified, and competing players get a rank refresh.
            if(Services.StarRaceService.RankProvider.Ranks != null)
            {
                Services.PopupService.ShowStarRaceRanking();
            }
            else
            {
                if(Services.GameStateService.GameState.starRaceProgress.state != TimedContestState.Compete)
                {
                    Services.StarRaceService.Qualifier.Qualify();
                }
                else
                {
                    Services.StarRaceService.RankProvider.RefreshIfShould();
                }
                Services.ViewService.CarView.Throbber.Show();
                Services.InputService.Deactivate();
                Services.StarRaceService.RankProvider.OnUpdate += OnRankUpdated;
                tween = Services.TweenService.Delay(waitDelay, OnRankTimeout);
            }
        }

        private void OnResultUpdate(List<ContestModel> list)
        {
            OnUpdated();
            Services.StarRaceService.RankProvider.OnUpdate -= OnResultUpdate;
            // If the result is still unavailable after the update, input is reactivated here;
            // otherwise it stays deactivated.
            if(!Services.StarRaceService.Presenter.ShowResultIfPossible())
            {
                Services.InputService.Activate();
            }
        }

        private void OnResultTimeout(ITween obj)
        {
            OnTimeout();
            // Unsubscribing after the timeout keeps a late update from also running the result
            // flow.
            Services.StarRaceService.RankProvider.OnUpdate -= OnResultUpdate;
        }

        private void OnRankUpdated(List<ContestModel> list)
        {
            OnUpdated();
            Services.StarRaceService.RankProvider.OnUpdate -= OnRankUpdated;
            Services.PopupService.ShowStarRaceRanking();
        }

        private void OnUpdated()
        {
            // Removing the pending tween stops the timeout from firing once the update has been
            // handled.
            Services.TweenService.Remove(tween);
            tween = null;
            Services.ViewService.CarView.Throbber.Hide();
        }

        private void OnRankTimeout(ITween obj)
        {
            OnTimeout();
            // Unsubscribing after the timeout keeps a late update from also opening the ranking.
            Services.StarRaceService.RankProvider.OnUpdate -= OnRankUpdated;
        }

        private void OnTimeout()
        {
            tween = null;
            Services.ViewService.CarView.Throbber.Hide();
            // After a timeout, input comes back only through the connect popup's callback.
            Services.PopupService.ShowConnect(ConnectPopupState.DEFAULT, Services.InputService.Activate);
        }

        private void LogClickEvent()
        {
            StarRace starRace = Services.StarRaceService.GetStarRace();
            // The click is logged only when a star race object is available.
            if(starRace != null)
            {
                Services.AnalyticsService.DesignEvent(GaEvent.StarEvent, starRace.name, "IconClicked");
            }
        }
    }
}
