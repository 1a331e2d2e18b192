/*
 * Dev-panel action that adds 10 to the player's recorded money spent through the game state
 * service.
 */
namespace Welnevan.Controller.Services.DevService
{
    public class IncreaseMoneySpentButton : IDevButton
    {
        private readonly ICarServices Services;

        public IncreaseMoneySpentButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            Services.GameStateService.IncreaseMoneySpend(new decimal(10));
        }

        public string Title()
        {
            return "IncreaseMoneySpend+10";
        }
    }
}
