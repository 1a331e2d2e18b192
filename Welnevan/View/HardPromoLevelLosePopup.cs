/*
 * Promo variant of the hard-level lose popup: the hard boost-option prefab with the hard-level
 * title and the play position as the level number.
 */
using Welnevan.Controller.Services;

namespace Welnevan.View
{
    public class HardPromoLevelLosePopup : PromoLevelLosePopup
    {
        public const string GUI = "FinishLevelFailedHardScreenBoostOption";

        public HardPromoLevelLosePopup(ICarServices services) : base(services, GUI)
        {
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("HardLevelLosePopup_Title", "level", Services.PlayService.Position);
        }
    }
}
