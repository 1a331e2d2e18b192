/*
 * Provides the standard continues popup, which can give the moves for free on early levels of the
 * default game type. Build works out IsFreeMoves before calling base.Build, so the gratis badge is
 * set before the popup appears. The flag then overrides both the buy click and the retry after
 * payments.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.PlayService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
    public class DefaultBuyContinuesPopup : BuyContinuesPopup
    {
        public bool IsFreeMoves;
        public const string GUI = "Pay2ContinueScr";

        public DefaultBuyContinuesPopup(ICarServices services): base(services, GUI) {}

        public override BuyContinuesPopup Build()
        {
            // Example: GameType Default, Position 3 and maxFreeMovesLevel 5 give true; Position 5
            // gives false because the comparison is strict.
            IsFreeMoves = Services.PlayService.GameType == GameType.Default && Services.PlayService.Position < Services.SettingsService.GetGatekeeper().maxFreeMovesLevel;

            getChild("MainWindow/ButtonBuyAnim/GratisContainer").gameObject.SetActive(IsFreeMoves);
            getTextField("MainWindow/ButtonBuyAnim/GratisContainer/Gratis").text = Services.TranslationService.Translate("BuyContinuesPopup_Gratis");

            return base.Build();
        }

        protected override void OnBuyClicked()
        {
            disableButtons();

            // Free mode skips the coin check and never reaches NoMoney from this button.
            if (IsFreeMoves)
            {
                state = BuyContinuesState.FreeBought;
            }
            else
            {
                if (Services.GameStateService.HasCoins(continuesPack.cost))
                {
                    state = BuyContinuesState.Bought;
                }
                else
                {
                    state = BuyContinuesState.NoMoney;
                }
            }
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        protected override void OnCloseClicked()
        {
            Services.AnalyticsService.Helper.CloseNoMovesWindow();
            Services.AudioService.Play("button_red");

            disableButtons();

            state = BuyContinuesState.Close;
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        protected override void OnCoinsBought()
        {
            // In free mode, coming back from payments grants free moves, e.g. after the coin
            // button set NoMoney on a free level.
            if (IsFreeMoves)
            {
                OnFreeBuySuccess();
            }
            else
            {
                base.OnCoinsBought();
            }
        }
    }
}
