/*
 * Lose popup for event levels: it uses the event prefab and event texts, and its title is numbered
 * by the event level rather than the play position. Build selects the centred entry animation
 * before the shared setup. After closing, a Facebook failure shows the failure popup and then
 * reopens this popup. Every other action, including the retry button labelled with the Ok text,
 * returns to the event view without restarting.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;

namespace Welnevan.View
{
    public class HappeningLevelLosePopup : AbstractLevelLosePopup
    {
        public const string GUI = "FinishLevelFailedScreenEvent";

        protected override string RetryButton
        {
            get { return "MainWindow/ButtonRetryAnim/ButtonRetry"; }
        }

        public HappeningLevelLosePopup(ICarServices services) : base(services, GUI)
        {
        }

        public override AbstractLevelLosePopup Build(GameResultType resultType)
        {
            // Chooses the centred entry animation before base.Build enables the popup.
            go.GetComponent<FxComponent>().SetTriggerOnEnabled(AnimationHashes.SHOW_IN_CENTER);
            return base.Build(resultType);
        }

        protected override string GetLoseDescription()
        {
            return Services.TranslationService.Translate("EventFail_Description");
        }

        protected override string GetQuitDescription()
        {
            return Services.TranslationService.Translate("EventFail_QuitDescription");
        }

        protected override string GetRetryButtonText()
        {
            return Services.TranslationService.Translate("Ok");
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("EventFail_Title", "eventLevel",
                Services.HappeningService.Level);
        }

        protected override void ExecuteQuit(ClickAction state)
        {
            if (state == ClickAction.FbFail)
            {
                Services.PopupService.ShowFacebookFail(OnFail);
            }
            else
                Services.ViewService.ShowHappening().Show();
        }

        private void OnFail()
        {
            Services.PopupService.ShowHappeningLevelLose(ResultType);
        }
    }
}
