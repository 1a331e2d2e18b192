/*
 * Standard level start popup: uses the LevelStart prefab and titles itself with the board position
 * through LevelStartPopup_Title.
 */
namespace Welnevan.View
{
    using Welnevan.Controller.Services;

    public class DefaultLevelStartPopup : AbstractLevelStartPopup
    {
        public const string GUI = "LevelStart";

        public DefaultLevelStartPopup(ICarServices services) : base(services, GUI)
        {
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("LevelStartPopup_Title", "level", Board.position);
        }
    }
}
