/*
 * Standard level-failed popup: the FinishLevelFailedScreen prefab, the plain retry button, and a
 * title translated with the play position as its level parameter.
 */
using Welnevan.Controller.Services;

namespace Welnevan.View
{
    public class DefaultLevelLosePopup : GameLevelLosePopup
    {
        public const string GUI = "FinishLevelFailedScreen";

        protected override string RetryButton
        {
            get { return "MainWindow/ButtonRetryAnim/ButtonRetry"; }
        }

        public DefaultLevelLosePopup(ICarServices services) : base(services, GUI)
        {
        }

        /// <summary>
        /// Lets subclasses keep this behaviour with a different prefab name.
        /// </summary>
        protected DefaultLevelLosePopup(ICarServices services, string gui) : base(services, gui)
        {
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("LevelLosePopup_Title", "level", Services.PlayService.Position);
        }
    }
}
