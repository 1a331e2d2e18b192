/*
 * Lose popup for mini-episode levels, titled with the mini-episode level number. Build shows the
 * top fuel display and selects the centred entry animation before the shared setup. Hide hides the
 * fuel display again before starting the show-out, so the two calls bracket the time the popup is
 * visible. After closing, a Facebook failure opens the failure popup, Close opens the mini-episode
 * view and any other action tries a retry. Both failure paths reopen this popup with the same
 * ResultType.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;

namespace Welnevan.View
{
    public class MiniEpisodeLevelLosePopup : AbstractLevelLosePopup
    {
        public const string GUI = "FinishLevelFailedScreenMiniEpisode";

        protected override string RetryButton
        {
            get { return "MainWindow/ButtonRetryAnim/ButtonRetry"; }
        }

        public MiniEpisodeLevelLosePopup(ICarServices services) : base(services, GUI)
        {
        }

        public override AbstractLevelLosePopup Build(GameResultType resultType)
        {
            // Shown only while this popup is open; the matching Hide call is in the Hide override
            // below.
            Services.ViewService.CarView.TopFuel.Show();
            go.GetComponent<FxComponent>().SetTriggerOnEnabled(AnimationHashes.SHOW_IN_CENTER);
            return base.Build(resultType);
        }

        protected override string GetLoseDescription()
        {
            return Services.TranslationService.Translate("MiniEpisodeLose_Description");
        }

        protected override string GetQuitDescription()
        {
            return Services.TranslationService.Translate("MiniEpisodeLose_QuitDescription");
        }

        protected override string GetRetryButtonText()
        {
            return Services.TranslationService.Translate("MiniEpisodeLose_Button");
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("MiniEpisodeLose_Title", "level",
                Services.MiniEpisode.Level);
        }

        protected override void ExecuteQuit(ClickAction state)
        {
            if (state == ClickAction.FbFail)
            {
                Services.PopupService.ShowFacebookFail(OnFail);
            }
            else if (state == ClickAction.Close)
            {
                ((IBaseCarView)Services.ViewService.ShowMiniEpisode()).Show();
            }
            else
                Services.PlayService.RetryIfCan(OnFail);
        }

        private void OnFail()
        {
            Services.PopupService.ShowMiniEpisodeLevelLose(ResultType);
        }

        /// <summary>
        /// The fuel display is hidden first, then the base records the action and starts the
        /// show-out.
        /// </summary>
        protected override void Hide(ClickAction clickAction)
        {
            Services.ViewService.CarView.TopFuel.Hide();
            base.Hide(clickAction);
        }
    }
}
