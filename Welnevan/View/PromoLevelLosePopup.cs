/*
 * Base for lose popups that also offer a promo pack. The current promo product is read in Build
 * and decides which coloured retry button is shown and wired. A PromoLevelLoseButton handles the
 * offer and closes the popup through Hide. After close the offer's subscriptions are released. A
 * confirmed purchase shows the payment confirmation and then retries, while other actions follow
 * the regular lose routing.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
    public abstract class PromoLevelLosePopup : GameLevelLosePopup
    {
        private PromoProduct product;
        public IPromoLevelLoseButton button;
        protected PromoLevelLosePopup(ICarServices services, string gui) : base(services, gui)
        {
            // Passing Hide as the delegate lets the offer close the popup like a button click,
            // including through any Hide override.
            button = new PromoLevelLoseButton(
                services,
                go.GetComponent<PromoLevelLosePopupReferences>(),
                Hide);
        }

        /// <summary>
        /// Reads product, so it is valid only after Build has assigned it. Unknown icons fall back
        /// to the red button path.
        /// </summary>
        protected override string RetryButton
        {
            get
            {
                switch (product.icon)
                {
                    case "Red":
                        return "MainWindow/ButtonRetryAnimRed/ButtonRetry";
                    case "Gray":
                        return "MainWindow/ButtonRetryAnimGray/ButtonRetry";
                    case "Pink":
                        return "MainWindow/ButtonRetryAnimPink/ButtonRetry";
                    default:
                        return "MainWindow/ButtonRetryAnimRed/ButtonRetry";
                }
            }
        }

        public override AbstractLevelLosePopup Build(GameResultType resultType)
        {
            // Assigned first because RetryButton, which base.Build uses, reads it.
            product = Services.PromoService.LevelLostPromoManager.PromoProduct;
            getChild(GetButton(product.icon)).gameObject.SetActive(true);

            getTextField("MainWindow/ButtonRetryAnim/ButtonRetry/Text").text =
                Services.TranslationService.Translate("LevelLosePopup_Promo");

            button.Build(product);

            return base.Build(resultType);
        }

        private string GetButton(string icon)
        {
            switch (icon)
            {
                case "Red":
                    return "MainWindow/ButtonRetryAnimRed";
                case "Gray":
                    return "MainWindow/ButtonRetryAnimGray";
                case "Pink":
                    return "MainWindow/ButtonRetryAnimPink";

                default:
                    return "";
            }
        }

        /// <summary>
        /// button.OnHide runs for every action, so no button listener or IAP subscription outlives
        /// the popup.
        /// </summary>
        protected override void ExecuteQuit(ClickAction state)
        {
            button.OnHide();

            if (state == ClickAction.PromoBought)
            {
                Services.PopupService.ShowPaymentsConfirm(() => Services.PlayService.RetryIfCan(OnFail));
                // OnShowOut has just hidden the blend, so it is shown again behind the payment
                // confirmation.
                Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);
            }
            else
                base.ExecuteQuit(state);
        }
    }
}
