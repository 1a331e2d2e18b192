/*
 * Hard win popup: uses the FinishLevelComplitedHardScreen prefab and titles itself with
 * PlayService.Position through HardLevelWinPopup_Title.
 */
namespace Welnevan.View
{
    using Welnevan.Controller.Services;

    public class HardLevelWinPopup : GameLevelWinPopup
    {
        public const string GUI = "FinishLevelComplitedHardScreen";
        public HardLevelWinPopup(ICarServices services) : base(services, GUI)
        {
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("HardLevelWinPopup_Title", "level", Services.PlayService.Position);
        }
    }
}
