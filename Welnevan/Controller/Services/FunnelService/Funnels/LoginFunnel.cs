using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    /// <summary>
    /// Tells whether this start is the player's first one on this device: no game state has been kept yet.
    /// The answer is taken at the first question and kept for the whole session.
    /// </summary>
    public class LoginFunnel : ILoginFunnel
    {
        private readonly ICarServices Services;
        private bool? isFirstLogin;

        public LoginFunnel(ICarServices services)
        {
            Services = services;
        }

        public bool IsFirstLogin()
        {
            // Only the first call reads storage. The cached answer holds even if game state is
            // saved later in the session.
            if (!isFirstLogin.HasValue)
            {
                isFirstLogin = !Services.LocalStorageService.DoesExist<GameState>();
            }
            return isFirstLogin.Value;
        }
    }
}
