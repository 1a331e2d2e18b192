/*
 * Lose popup for hard levels: it keeps the regular lose behaviour from GameLevelLosePopup but
 * loads the hard-level prefab and a separate title that carries the play position.
 */
using Welnevan.Controller.Services;

namespace Welnevan.View
{
    public class HardLevelLosePopup : GameLevelLosePopup
    {
        public const string GUI = "FinishLevelFailedHardScreen";

        protected override string RetryButton
        {
            get { return "MainWindow/ButtonRetryAnim/ButtonRetry"; }
        }

        public HardLevelLosePopup(ICarServices services) : base(services, GUI)
        {
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("HardLevelLosePopup_Title", "level", Services.PlayService.Position);
        }
    }
}
