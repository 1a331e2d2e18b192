/*
 * Shows the start-of-level popup for a board and routes its exits. Build logs an open event,
 * blocks game input, dims the car view, fills goal, title and stars from the board's target and
 * star count, then enables the buttons. Play, Close and the connector's failure callback each
 * store a close state, disable buttons and trigger SHOW_OUT. The FxComponent callback for
 * LevelStartShowOut then runs OnShowOut, which restores input, hides the popup and acts on that
 * state. Subclasses supply only the title text.
 */
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.DataStoreService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using IBoard = Welnevan.Model.Game.Objects.Board;

namespace Welnevan.View
{
    public abstract class AbstractLevelStartPopup : BaseGui, IBaseCarPopup
    {
        /// <summary>
        /// Remembers which exit was chosen, because the action runs later in OnShowOut; Default
        /// means none was chosen, and then OnShowOut only hides the popup.
        /// </summary>
        enum LevelStartCloseState
        {
            Default,
            Close,
            Play,
            FbFail
        }

        protected readonly ICarServices Services;

        /// <summary>
        /// Assigned in Build; SetStars, the title and the analytics handlers read its position, so
        /// they assume Build has run.
        /// </summary>
        protected IBoard Board;
        Welnevan.Model.Game.Objects.Target Target;

        /// <summary>
        /// Created in the constructor on the same prefab instance, with OnFbFail and OnFbSuccess as
        /// callbacks; Build, disableButtons and Destroy forward to it.
        /// </summary>
        public IFacebookRankConnector FBRankConnector { get; set; }
        private LevelStartCloseState closeState;
        private LevelStartSource levelStartSource;

        protected AbstractLevelStartPopup(ICarServices services, string gui) : base(services.AudioService)
        {
            Services = services;
            // go must exist before the connector panel is created on the next line, since the
            // panel is given it.
            go = services.PrefabFactoryService.Create(gui);

            FBRankConnector = new FacebookConnectorPanel(Services, go, OnFbFail, OnFbSuccess);
        }

        public GameObject GO
        {
            get { return go; }
        }


        /// <summary>
        /// Board is assigned before SetElements because SetStars and GetTitleText read it;
        /// enableButtons comes last, after everything the handlers read is set.
        /// </summary>
        public AbstractLevelStartPopup Build(IBoard board, LevelStartSource source)
        {
            Services.AnalyticsService.Helper.LevelNWindowEvent("open", source, Services.LevelService.GetStarCount(board.position));
            levelStartSource = source;

            FBRankConnector.Init(board.position);

            // Rebind returns the animator to its default state, so a SHOW_OUT from an earlier
            // close does not carry into this showing.
            go.GetComponent<Animator>().Rebind();
            AddListeners();
            // Reset so a Play or Close from a previous showing cannot drive the next OnShowOut.
            closeState = LevelStartCloseState.Default;

            Services.InputService.Deactivate();
            Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

            Board = board;
            Target = Services.SettingsService.FindTarget(board.BoardData.Target.Id);

            SetElements();

            if (source == LevelStartSource.Next)
            {
                Services.AudioService.Play("banner_next_level");
            }

            // Also subscribes OnSwipe. Every exit path calls disableButtons, which removes it, so
            // swipes are counted only while the popup is active.
            enableButtons();

            return this;
        }

        public override void Destroy()
        {
            FBRankConnector.Destroy();
            RemoveListeners();
        }

        protected override void disableButtons()
        {
            base.disableButtons();
            FBRankConnector.Disable();

            Services.GeastureService.Detector.OnSwipe -= OnSwipe;
        }

        protected override void enableButtons()
        {
            base.enableButtons();
            Services.GeastureService.Detector.OnSwipe += OnSwipe;
        }

        /// <summary>
        /// Only LEFT and RIGHT swipes are logged, as ranking_swipe with the stored source and
        /// current star count; other directions are ignored.
        /// </summary>
        private void OnSwipe(SwipeType swipe)
        {
            if (SwipeType.LEFT == swipe || SwipeType.RIGHT == swipe)
            {
                Services.AnalyticsService.Helper.LevelNWindowEvent("ranking_swipe", levelStartSource, Services.LevelService.GetStarCount(Board.position));
            }
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonPlayAnim/ButtonPlay", OnPlayClicked);
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", Close);
            
            addOnClickEvent("FriendsList/ButtonFacebookAnim/ButtonFacebook", OnInvite);
            addOnClickEvent("FriendsList/ButtonConnectAnim/ButtonConnect", OnConnect);

            var fxComponent = go.GetComponent<FxComponent>();
            if (fxComponent == null)
            {
                fxComponent = go.AddComponent<FxComponent>();
            }

            fxComponent.SetCallback("LevelStartShowOut", OnShowOut, 0.95f);
        }

        private void OnConnect()
        {
            Services.AnalyticsService.Helper.LevelNWindowEvent("fb_login", levelStartSource, Services.LevelService.GetStarCount(Board.position));
        }

        /// <summary>
        /// Clicks the close button by its path instead of calling Close, so whatever is registered
        /// on that button runs.
        /// </summary>
        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        /// <summary>
        /// Logs the invite and calls BranchService.Share; the popup stays open and closeState is
        /// unchanged.
        /// </summary>
        private void OnInvite()
        {
            Services.AnalyticsService.Helper.FBFriendInvitationFromOptions("level_window");
            Services.DataStoreService.ActionHelper.Window("invite", InviteSource.StartLevel.ToString(), "request");
            Services.AnalyticsService.DesignEvent(GaEvent.Invite, GaEvent.StartLevel, "Open");
            Services.BranchService.Share();
        }

        /// <summary>
        /// Only stores Play and starts the hide animation; the game itself starts in OnShowOut once
        /// that animation's callback fires.
        /// </summary>
        private void OnPlayClicked()
        {
            Services.AnalyticsService.Helper.LevelNWindowEvent("play_level", levelStartSource, Services.LevelService.GetStarCount(Board.position));

            closeState = LevelStartCloseState.Play;
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void Close()
        {
            closeState = LevelStartCloseState.Close;
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        /// <summary>
        /// Blend, input and popup are restored for every state. Play then starts the game, Close
        /// logs the close, and FbFail shows the failure popup with ShowLevelStart, which opens a
        /// start popup for the same board with the Default source.
        /// </summary>
        private void OnShowOut(GameObject obj)
        {
            Services.ViewService.CarView.HideBlend();
            Services.InputService.Activate();
            Services.PopupService.Hide(this);
            if (closeState == LevelStartCloseState.Play)
            {
                Services.DataStoreService.ActionHelper.Window("levelStart", "play");
                Services.FlyerService.Helper.LevelStart(Board.position);
                Services.PlayService.StartGame(Board,ShowLevelStart);
            }
            else if (closeState == LevelStartCloseState.Close)
            {
                Services.DataStoreService.ActionHelper.Window("levelStart", "close");
                Services.AnalyticsService.Helper.LevelNWindowEvent("close", levelStartSource, Services.LevelService.GetStarCount(Board.position));
            }
            else if (closeState == LevelStartCloseState.FbFail)
            {
                Services.PopupService.ShowFacebookFail(ShowLevelStart);
            }
        }

        private void SetElements()
        {
            getTextField("FriendsList/Ribbon/Title").text = Services.TranslationService.Translate("LevelStartPopup_Highscore");
            getTextField("MainWindow/ButtonPlayAnim/ButtonPlay/Text").text = Services.TranslationService.Translate("LevelStartPopup_ButtonPlay");

            // An Empty target has no icon, so the icon is hidden and the name goes in the centered
            // field. Any other target shows its sprite and uses the side field. Each branch blanks
            // the other field so only one description shows.
            if (Target.type == TARGETS.Empty.ToString())
            {
                getChild("MainWindow/Goal/IconPlaceholder").GetComponent<Image>().enabled = false;
                getTextField("MainWindow/Goal/DescriptionCenter").text = Services.TranslationService.Translate(Target.Name);
                getTextField("MainWindow/Goal/Description").text = "";
            }
            else
            {
                getChild("MainWindow/Goal/IconPlaceholder").GetComponent<Image>().enabled = true;
                getChild("MainWindow/Goal/IconPlaceholder").GetComponent<Image>().sprite = GetSpriteByTarget();
                getTextField("MainWindow/Goal/DescriptionCenter").text = "";
                getTextField("MainWindow/Goal/Description").text = Services.TranslationService.Translate(Target.Name);
            }

            getTextField("MainWindow/Ribbon/Level").text = GetTitleText();
            SetStars();
        }

        protected abstract string GetTitleText();

        private Sprite GetSpriteByTarget()
        {
            return Services.SpriteFactoryService.GetDynamic(Target.Sprite);
        }

        /// <summary>
        /// Connector failure callback: hides the popup like Close but stores FbFail, so OnShowOut
        /// opens the failure popup instead of logging a close.
        /// </summary>
        private void OnFbFail()
        {
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons();
            closeState = LevelStartCloseState.FbFail;

            Services.AnalyticsService.Helper.LevelNWindowEvent("fb_fail", levelStartSource, Services.LevelService.GetStarCount(Board.position));
        }

        private void OnFbSuccess()
        {
            Services.AnalyticsService.DesignEvent(GaEvent.Connect.ToString(), "StartLevel");
            Services.DataStoreService.FacebookInfo(FacebookSource.StartLevel);
        }

        private void ShowLevelStart()
        {
            Services.PopupService.ShowLevelStart(Board, LevelStartSource.Default);
        }

        /// <summary>
        /// Each star shows when the count exceeds its index: 2 shows StarA and StarB and hides
        /// StarC, 0 hides all three, and any count above 3 shows all three.
        /// </summary>
        private void SetStars()
        {
            int starCount = Services.LevelService.GetStarCount(Board.position);

            getChild("MainWindow/Stars/StarA").gameObject.SetActive(starCount > 0);
            getChild("MainWindow/Stars/StarB").gameObject.SetActive(starCount > 1);
            getChild("MainWindow/Stars/StarC").gameObject.SetActive(starCount > 2);
        }
    }
}
