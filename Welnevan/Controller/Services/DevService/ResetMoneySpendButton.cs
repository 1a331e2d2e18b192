/*
 * Dev-panel action that sets the recorded money spent back to zero through the game state service.
 */
namespace Welnevan.Controller.Services.DevService
{
    public class ResetMoneySpendButton : IDevButton
    {
        private readonly ICarServices Services;

        public ResetMoneySpendButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            Services.GameStateService.SetMoneySpend(decimal.Zero);
        }

        public string Title()
        {
            return "SetMoneySpend=0";
        }
    }
}
