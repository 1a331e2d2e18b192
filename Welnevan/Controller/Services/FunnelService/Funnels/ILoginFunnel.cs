/*
 * Declares a single query returning whether this is the first login.
 */
namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    public interface ILoginFunnel
    {
        bool IsFirstLogin();
    }
}
