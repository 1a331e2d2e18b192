/*
 * Shows the star race icon in the left icon container and switches its place text between
 * qualification stars, the player rank and a completed label. Show applies the current contest and
 * subscribes to time, contest, qualification and rank events; Hide deactivates the icon and
 * removes those subscriptions. The pooled object is created on first use, and its click goes to a
 * StarRaceIconFlow built in the constructor. RefreshState picks the text from whether the service
 * is active, the saved progress state and qualification.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View.Elements
{
    public class StarRaceIcon : BaseGui, IStarRaceIcon
    {
        private readonly ICarServices Services;
        /// <summary>
        /// Public and created in the constructor. The click is bound to this instance when the
        /// object is first set up, so replacing Flow later does not change the click.
        /// </summary>
        public IStarRaceIconFlow Flow;

        public string Name { get { return "StarRaceIcon"; } }

        /// <summary>
        /// Reads go directly, so the object must already exist.
        /// </summary>
        public Vector2 Position { get { return go.transform.position; } }

        private TMPro.TextMeshProUGUI timeText;

        public StarRaceIcon(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            Flow = new StarRaceIconFlow(Services);
        }

        public void Show()
        {
            OnChanged(Services.StarRaceService.Manager.Contest);
            Services.StarRaceService.Manager.OnTimeChanged += OnTimeChanged;
            Services.StarRaceService.Manager.OnChanged += OnChanged;
            Services.StarRaceService.Qualifier.OnQualified += RefreshState;
            Services.StarRaceService.RankProvider.OnRankChanged += OnRankChanged;
        }

        public void Hide()
        {
            if (go != null)
            {
                SetActive(false);
            }

            Services.StarRaceService.Manager.OnTimeChanged -= OnTimeChanged;
            Services.StarRaceService.Manager.OnChanged -= OnChanged;
            Services.StarRaceService.Qualifier.OnQualified -= RefreshState;
            Services.StarRaceService.RankProvider.OnRankChanged -= OnRankChanged;
        }

        public void SetStarCount(string value)
        {
            // Ignored once the player is qualified, because the place text then shows the rank.
            if (!Services.StarRaceService.Qualifier.IsQualified)
            {
                getTextField("IconDailyDeal2/Place_Text").text = value;
            }
        }

        private void OnChanged(StarRace starRace)
        {
            // The icon stays visible with no contest while the saved progress is still Compete,
            // which is how the result state can be reached.
            if (starRace != null || Services.GameStateService.GameState.starRaceProgress.state == TimedContestState.Compete)
            {
                Setup();
                SetActive(true);
                return;
            }

            if (go != null)
            {
                SetActive(false);
            }
        }

        private void Setup()
        {
            if (go == null)
            {
                // The object, timer text and click binding are set up once; later changes only
                // refresh the state.
                go = Services.PoolService.GetObject("IconStarEvent", true);
                go.transform.SetParent(Services.CarView.LeftIconContainer, false);
                timeText = getTextField("TimeImg/Time");
                addOnClickEvent("IconDailyDeal2", Flow.Clicked);
            }

            RefreshState();
        }

        private void OnTimeChanged(long value)
        {
            if (go != null)
            {
                timeText.text = TimeSpanExtension.HumanizeBig(System.TimeSpan.FromMilliseconds(value));
            }
        }

        private void RefreshState()
        {
            if (go == null)
            {
                return;
            }

            // A race that is no longer active but is still saved as Compete is shown as complete,
            // with the timer hidden. This check comes before qualification, so a qualified player
            // also sees the result.
            if (!Services.StarRaceService.IsActive && Services.GameStateService.GameState.starRaceProgress.state == TimedContestState.Compete)
            {
                SetResultState();
            }
            else if (Services.StarRaceService.Qualifier.IsQualified)
            {
                SetCompeteState();
            }
            else
            {
                SetQualificationState();
            }
        }

        private void SetResultState()
        {
            getChild("TimeImg").gameObject.SetActive(false);
            getTextField("IconDailyDeal2/Place_Text").text = Services.TranslationService.Translate("StarRaceIcon_Complete");
        }

        private void SetCompeteState()
        {
            getChild("TimeImg").gameObject.SetActive(true);
            // The rank text comes from OnRankChanged, which writes only while the race is active.
            OnRankChanged();
        }

        private void SetQualificationState()
        {
            getChild("TimeImg").gameObject.SetActive(true);
            getTextField("IconDailyDeal2/Place_Text").text = Services.StarRaceService.GetStars();
        }

        private void OnRankChanged()
        {
            // Writing only while the race is active keeps the rank from overwriting the completed
            // label. For example, rank 3 is shown as #3.
            if (go != null && Services.StarRaceService.IsActive)
            {
                getTextField("IconDailyDeal2/Place_Text").text = "#" + Services.StarRaceService.RankProvider.PlayerRank;
            }
        }

        private void SetActive(bool value)
        {
            // Every change to whether the icon is active rebuilds the left container layout.
            go.SetActive(value);
            Services.CarView.RebuildLeftContainerLayout();
        }
    }
}
