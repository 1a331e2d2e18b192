/*
 * Standard win popup: uses the FinishLevelComplitedScreen prefab and titles itself with
 * PlayService.Position through LevelWinPopup_Title.
 */
namespace Welnevan.View
{
    using Welnevan.Controller.Services;

    public class DefaultLevelWinPopup : GameLevelWinPopup
    {
        public const string GUI = "FinishLevelComplitedScreen";
        public DefaultLevelWinPopup(ICarServices services) : base(services, GUI)
        {
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("LevelWinPopup_Title", "level", Services.PlayService.Position);
        }
    }
}
