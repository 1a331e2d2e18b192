/*
 * Extends the win popup with the ranking connector panel. Build initializes the panel for
 * PlayService.Position, wires the invite and login buttons, sets the highscore title, then runs
 * the shared build. enableButtons and disableButtons also toggle the panel, and a connection
 * failure hides the popup with FbFail. After hiding, Close and Next notify MapService, then show
 * the review popup when ReviewService asks for it, or the map otherwise. FbFail shows the failure
 * popup with a callback that shows the level win popup.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.DataStoreService;
using Welnevan.Model;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
    public abstract class GameLevelWinPopup : AbstractLevelWinPopup
    {
        public IFacebookRankConnector FbConnector;

        protected GameLevelWinPopup(ICarServices services, string gui) : base(services, gui)
        {
            FbConnector = new FacebookConnectorPanel(Services, go, OnFacebookConnectionFailed, OnFbSuccess);
        }

        public override AbstractLevelWinPopup Build()
        {
            FbConnector.Init(Services.PlayService.Position);

            go.GetComponent<Animator>().Rebind();
            AddOnClickListiners();
            getTextField("FriendsList/Ribbon/Title").text = Services.TranslationService.Translate("LevelWinPopup_Highscore");

            // Runs last so the panel is initialized before the base Build calls enableButtons,
            // which enables it.
            return base.Build();
        }

        private void AddOnClickListiners()
        {
            addOnClickEvent("FriendsList/ButtonFacebookAnim/ButtonFacebook", OnInvite);
            addOnClickEvent("FriendsList/ButtonConnectAnim/ButtonConnect", OnFbLogin);
        }

        private void OnFbLogin()
        {
            Services.AnalyticsService.Helper.FBLoginSummary("win");
        }


        public override void Destroy()
        {
            FbConnector.Destroy();
            // The panel is destroyed before the base removes tweens and listeners.
            base.Destroy();
        }

        protected override void disableButtons()
        {
            base.disableButtons();
            FbConnector.Disable();
        }
        protected override void enableButtons()
        {
            base.enableButtons();
            FbConnector.Enable();
        }


        /// <summary>
        /// Any state other than Close or FbFail is handled like Next.
        /// </summary>
        protected override void ExecuteQuit(ClickAction state)
        {
            if (ClickAction.Close == state)
            {
                Services.MapService.OnWonClose();
                ShowReviewOrMap();
            }
            else if (ClickAction.FbFail == state)
            {
                Services.PopupService.ShowFacebookFail(OnFbFailClose);
            }
            else
            {
                Services.MapService.OnWonPlayNext();
                ShowReviewOrMap();
            }
        }

        private void ShowReviewOrMap()
        {
            if (Services.ReviewService.ShouldShowReview())
            {
                Services.PopupService.ShowReview();
            }
            else
            {
                Services.ViewService.ShowMap().Show();
            }
        }

        private void OnFbFailClose()
        {
            Services.PopupService.ShowLevelWin();
        }

        /// <summary>
        /// Logs the invite and shares; the popup stays open and action is unchanged.
        /// </summary>
        private void OnInvite()
        {
            Services.DataStoreService.ActionHelper.Window("invite", InviteSource.WinLevel.ToString(), "request");
            Services.AnalyticsService.DesignEvent(GaEvent.Invite, GaEvent.LevelWon, "Open");
            Services.BranchService.Share();
            Services.DataStoreService.GameHelper.Level("win", ClickAction.Invite.ToString());
        }

        /// <summary>
        /// Passed to the panel as its failure callback; it hides the popup like Close, but
        /// OnShowOut then passes FbFail to ExecuteQuit.
        /// </summary>
        private void OnFacebookConnectionFailed()
        {
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons();
            action = ClickAction.FbFail;
        }

        private void OnFbSuccess()
        {
            Services.AnalyticsService.DesignEvent(GaEvent.Connect.ToString(), "WinLevel");
            Services.DataStoreService.FacebookInfo(FacebookSource.WinLevel);
        }

    }
}
