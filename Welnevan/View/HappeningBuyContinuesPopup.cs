/*
 * Shows the continues popup during a happening event, with a tease step added to closing. The
 * first close click swaps the title, plays a warning animation and keeps the popup open; only a
 * second close click really closes it. The view, the buy click and the final close each log a
 * happening analytics action.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
    public class HappeningBuyContinuesPopup : BuyContinuesPopup
    {
        public const string GUI = "Pay2ContinueScr";

        public const float TeaseBlockInputDuration = 0.5f;

        public HappeningBuyContinuesPopup(ICarServices services) : base(services, GUI) {}

        public override BuyContinuesPopup Build()
        {
            Services.AnalyticsService.Helper.Happening(Services.HappeningService.Manager.Contest, "WarningWindowAction:View");

            getTextField("MainWindow/Bubble/Text").text = Services.TranslationService.Translate("Event_MovesReject_Description");

            return base.Build();
        }

        protected override void OnBuyClicked()
        {
            disableButtons();
            // Coins are checked at click time; the purchase itself runs in the base class's
            // show-out handling.
            state = (Services.GameStateService.HasCoins(continuesPack.cost)) ? BuyContinuesState.Bought : BuyContinuesState.NoMoney;
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);

            Services.AnalyticsService.Helper.Happening(Services.HappeningService.Manager.Contest, "WarningWindowAction:Continue");
        }

        protected override void OnCloseClicked()
        {
            Services.AnalyticsService.Helper.CloseNoMovesWindow();
            
            Services.AudioService.Play("button_red");

            disableButtons();

            // Default means this is the first close click; any later state, such as Tease, closes
            // for real.
            if (state == BuyContinuesState.Default)
            {
                state = BuyContinuesState.Tease;

                getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("Event_MovesReject_Title");

                // The buttons stay disabled for 0.5 seconds before they are re-enabled, so a quick
                // double tap cannot skip the warning.
                Services.TweenService.Delay(TeaseBlockInputDuration, t =>
                {
                    enableButtons();
                });

                // SHOW_WARNING instead of SHOW_OUT keeps the popup on screen.
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_WARNING);
            }
            else
            {
                state = BuyContinuesState.Close;
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);

                Services.AnalyticsService.Helper.Happening(Services.HappeningService.Manager.Contest, "WarningWindowAction:Close");
            }
        }
    }
}
