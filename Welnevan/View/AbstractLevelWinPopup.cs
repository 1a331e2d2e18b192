/*
 * Shows the win popup after a level and routes its exits. Build reads star count and score from
 * the game model, switches the music to Menu, announces LEVEL_WIN, dims the car view, fills score
 * and title, schedules the star animation and finally destroys the active game. Next, Close or a
 * subclass's failure path set a ClickAction, disable buttons and trigger SHOW_OUT. The FxComponent
 * callback then runs OnShowOut, which resets the popup, records the action and passes it to
 * ExecuteQuit.
 */
using System.Collections.Generic;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.DataStoreService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
    public abstract class AbstractLevelWinPopup : BaseGui, IBaseCarPopup
    {
        protected enum ClickAction
        {
            Default,
            Close,
            Next,
            FbFail,
            Invite
        }

        /// <summary>
        /// Delays passed to TweenService.Delay before each star's sound; the increasing values make
        /// the sounds play in order.
        /// </summary>
        public const float firstStartDelay = 1.0f;
        public const float secondStarDelay = 1.5f;
        public const float thirdStarDelay = 2.2f;

        /// <summary>
        /// Pending star-sound delays; each removes itself when it completes, and Destroy removes
        /// the rest.
        /// </summary>
        public readonly List<ITween> Tweens;
        /// <summary>
        /// Indexed by starIndex, so the first delay to complete plays star_1, the next star_2, then
        /// star_3.
        /// </summary>
        public readonly List<string> StarClips;
        public readonly ICarServices Services;

        /// <summary>
        /// Protected so subclasses can set FbFail from their own failure callback.
        /// </summary>
        protected ClickAction action;
        private int starIndex;
        /// <summary>
        /// starCount and score keep their previous values when the game model is null, because
        /// SetStatsFromGameModel then assigns nothing.
        /// </summary>
        private int starCount;
        private int score;
        private ITween starTween;

        protected AbstractLevelWinPopup(ICarServices services, string gui) : base(services.AudioService)
        {
            Services = services;
            Tweens = new List<ITween>();
            StarClips = new List<string> { AudioList.star_1, AudioList.star_2, AudioList.star_3 };

            go = Services.PrefabFactoryService.Create(gui);
        }

        public GameObject GO
        {
            get { return go;}
        }

        public virtual AbstractLevelWinPopup Build()
        {
            // Must run before DestroyActiveGame at the end of Build, since it reads the active
            // game model.
            SetStatsFromGameModel();

            Services.AudioService.Play("banner_stars2");
            Services.AudioService.MusicPlayer.Stop(MusicType.Happy);
            Services.AudioService.MusicPlayer.Play(MusicType.Menu);
            Services.EventService.PopupChanged(PopupType.LEVEL_WIN);
            Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

            // Reset so each showing's sounds start again at star_1.
            starIndex = 0;

            AddListeners();
            action = ClickAction.Default;

            SetTexts();
            // Star triggers are set through CallOnFrame with 5 rather than now; the handle is kept
            // so Destroy can cancel it if the popup goes away first.
            starTween = Services.TweenService.CallOnFrame(5, SetStarTriggers);
            enableButtons();

            Services.GameService.DestroyActiveGame();
            return this;
        }

        private void AddListeners()
        {
            FxComponent fxComponent = go.GetComponent<FxComponent>() ?? go.AddComponent<FxComponent>();
            fxComponent.SetCallback("FinishLevelComplitedScreenShowOut", OnShowOut,0.95f);

            addOnClickEvent("MainWindow/ButtonRetryAnim/ButtonRetry", OnNextClicked);
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);

            enableButtons();
        }

        private void OnFbLogin()
        {
            Services.AnalyticsService.Helper.FBLoginSummary("win");
        }

        /// <summary>
        /// Clicks the close button by its path, so whatever is registered on that button runs.
        /// </summary>
        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        private void SetTexts()
        {
            getTextField("MainWindow/Goal/Counter").text = score.ToThousandsComma();
            getTextField("MainWindow/Ribbon/Level").text = GetTitleText();
        }
        protected abstract string GetTitleText();

        public override void Destroy()
        {
            
            for (int i = 0; i < Tweens.Count; i++)
            {
                Services.TweenService.Remove(Tweens[i]);
            }
            Tweens.Clear();
            if (starTween != null)
            {
                Services.TweenService.Remove(starTween);
                starTween = null;
            }

            RemoveListeners();
        }

        private void OnNextClicked()
        {
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons();
            action = ClickAction.Next;
            Services.AnalyticsService.Helper.NextLevelSummaryScreenWon();
        }

        private void OnCloseClicked()
        {
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons();
            action = ClickAction.Close;
        }

        /// <summary>
        /// Any action other than Close or FbFail, including Default, is recorded as Next, but
        /// ExecuteQuit receives the stored value unchanged.
        /// </summary>
        private void OnShowOut(GameObject obj)
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.InputService.Activate();
            Services.ViewService.CarView.HideBlend();
            Services.PopupService.Hide(this);
            if (action == ClickAction.Close)
            {
                Services.DataStoreService.GameHelper.Level("win", ClickAction.Close.ToString());
                Services.AnalyticsService.Helper.CloseSummaryScreenWon();
            }
            else if (action == ClickAction.FbFail)
            {
                Services.DataStoreService.GameHelper.Level("win", ClickAction.FbFail.ToString());
                Services.AnalyticsService.Helper.SummaryScreenWonFBFail();
            }
            else
            {
                Services.DataStoreService.GameHelper.Level("win", ClickAction.Next.ToString());
            }
            ExecuteQuit(action);
        }

        /// <summary>
        /// Runs after the popup is hidden and chooses the next screen for the given action.
        /// </summary>
        protected abstract void ExecuteQuit(ClickAction state);

        /// <summary>
        /// Sets one animator trigger and schedules one delayed sound per earned star. With 3 stars,
        /// all three triggers fire at once and the sounds follow after 1.0, 1.5 and 2.2. A count
        /// above 3 acts as 3, and 0 does nothing.
        /// </summary>
        private void SetStarTriggers(ITween tween)
        {
            starTween = null;
            if (starCount > 0)
            {
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.FIRST_STAR);
                Tweens.Add(Services.TweenService.Delay(firstStartDelay, OnTweenCompleted));
            }
            if (starCount > 1)
            {
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.SECOND_STAR);
                Tweens.Add(Services.TweenService.Delay(secondStarDelay, OnTweenCompleted));
            }
            if (starCount > 2)
            {
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.THIRD_STAR);
                Tweens.Add(Services.TweenService.Delay(thirdStarDelay, OnTweenCompleted));
            }
        }
        private void OnTweenCompleted(ITween tween)
        {
            Services.AudioService.Play(StarClips[starIndex++]);
            Tweens.Remove(tween);
        }
     
        private void SetStatsFromGameModel()
        {
            if (Services.GameService.Model != null)
            {
                starCount = Services.GameService.Model.StarController.StarCount;
                score = Services.GameService.Model.ScoreController.Score;
            }
        }
    }
}
