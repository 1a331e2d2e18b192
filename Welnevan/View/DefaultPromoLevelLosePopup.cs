/*
 * Promo variant of the standard lose popup: the boost-option prefab with the same title and level
 * number as DefaultLevelLosePopup.
 */
using Welnevan.Controller.Services;

namespace Welnevan.View
{
    public class DefaultPromoLevelLosePopup : PromoLevelLosePopup
    {
        public const string GUI = "FinishLevelFailedScreenBoostOption";

        public DefaultPromoLevelLosePopup(ICarServices services) : base(services, GUI)
        {
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("LevelLosePopup_Title", "level", Services.PlayService.Position);
        }
    }
}
