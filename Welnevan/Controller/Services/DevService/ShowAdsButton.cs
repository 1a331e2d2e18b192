/*
 * Dev-panel action that asks the ads service to show an ad, with no callback or result check.
 */
namespace Welnevan.Controller.Services.DevService
{
    public class ShowAdsButton : IDevButton
    {
        private readonly ICarServices Services;

        public ShowAdsButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            Services.Ads.Show();
        }

        public string Title()
        {
            return "ShowAds";
        }
    }
}
