/*
 * Hard level start popup: uses the LevelStartHard prefab and titles itself with the board position
 * through HardLevelStartPopup_Title.
 */
namespace Welnevan.View
{
    using Welnevan.Controller.Services;

    public class HardLevelStartPopup : AbstractLevelStartPopup
    {
        public const string GUI = "LevelStartHard";

        public HardLevelStartPopup(ICarServices services) : base(services, GUI)
        {
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("HardLevelStartPopup_Title", "level", Board.position);
        }
    }
}
