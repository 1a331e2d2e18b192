/*
 * Adds the regular-level behaviour shared by the standard, hard and promo lose popups: a Facebook
 * connect and invite panel, fixed translated texts, and the routing after close. Close returns to
 * the map, a Facebook failure shows the Facebook failure popup, and every other action tries to
 * restart the level. Both the failure popup and a restart that cannot start reopen the lose popup
 * through OnFail with the stored ResultType.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;
using DataStoreService = Welnevan.Controller.Services.DataStoreService;

namespace Welnevan.View
{
    public abstract class GameLevelLosePopup : AbstractLevelLosePopup
    {
        public IFacebookRankConnector FbConnector;

        protected GameLevelLosePopup(ICarServices services, string gui) : base(services, gui)
        {
            // The panel works on this popup's GameObject and reports back through the two
            // callbacks below.
            FbConnector = new FacebookConnectorPanel(Services, go,
                OnFacebookConnectionFailed,
                OnFbSuccess); 
        }

        public override AbstractLevelLosePopup Build(GameResultType resultType)
        {
            // Reinitialised with the current level position on every Build.
            FbConnector.Init(Services.PlayService.Position);
            addOnClickEvent("FriendsList/ButtonFacebookAnim/ButtonFacebook", OnInvite);
            addOnClickEvent("FriendsList/ButtonConnectAnim/ButtonConnect", OnFbLogin);
            // Rebinding resets the Animator of the reused prefab before base.Build shows the popup
            // again.
            go.GetComponent<Animator>().Rebind();
            return base.Build(resultType);
        }

        /// <summary>
        /// Removes the two Facebook button listeners added in Build and releases the connector.
        /// </summary>
        public override void Destroy()
        {
            RemoveListeners("FriendsList/ButtonFacebookAnim/ButtonFacebook");
            RemoveListeners("FriendsList/ButtonConnectAnim/ButtonConnect");
            FbConnector.Destroy();
        }

        private void OnFbLogin()
        {
            Services.AnalyticsService.Helper.FBLoginSummary("lose");
        }

        protected override string GetLoseDescription()
        {
            return Services.TranslationService.Translate("LevelLosePopup_Description");
        }

        protected override string GetQuitDescription()
        {
            return Services.TranslationService.Translate("LevelLosePopup_QuitDescription");
        }

        protected override string GetRetryButtonText()
        {
            return Services.TranslationService.Translate("LevelLosePopup_ButtonAgain");
        }

        /// <summary>
        /// Close opens the map and FbFail opens the Facebook failure popup. Any other action, such
        /// as Retry, Default or SynchroFail, tries a retry and reopens the lose popup if the retry
        /// cannot start.
        /// </summary>
        protected override void ExecuteQuit(ClickAction state)
        {
            if (state == ClickAction.Close)
                Services.ViewService.ShowMap().Show();
            else if(state == ClickAction.FbFail)
                Services.PopupService.ShowFacebookFail(OnFail);
            else
                Services.PlayService.RetryIfCan(OnFail);
        }

        protected void OnFail()
        {
            Services.PopupService.ShowLevelLose(ResultType);
        }

        /* FB */
        private void OnFacebookConnectionFailed()
        {
            // Closes the popup the way Hide does but sets ClickAction.FbFail, so OnShowOut sends
            // ExecuteQuit down the Facebook-failure branch.
            Services.AnalyticsService.Helper.OneMoreTimeFBFail();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons();
            action = ClickAction.FbFail;
        }

        private void OnFbSuccess()
        {
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Connect.ToString(),
                "LoseLevel");

            Services.DataStoreService.FacebookInfo(DataStoreService.FacebookSource.LoseLevel);
        }

        private void OnInvite()
        {
            // Invite leaves the popup open. It logs the window, sends analytics, opens the share
            // flow and records the level result as Invite.
            Services.DataStoreService.ActionHelper.Window("invite", InviteSource.LoseLevel.ToString(), "request");
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Invite, AnalyticsService.GaEvent.LevelLost, "Open");
            Services.BranchService.Share();
            Services.DataStoreService.GameHelper.Level("lose", ClickAction.Invite.ToString());
        }
    }
}
