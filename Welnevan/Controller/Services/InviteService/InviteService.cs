/*
 * Sends a Facebook mobile app invite with a fixed app link and preview image, and passes any error
 * in the result to the analytics helper.
 */
using Facebook.Unity;
using Welnevan.Controller.Services.FacebookService;
using System;

namespace Welnevan.Controller.Services.InviteService
{
    public class InviteService : IInviteService
    {
        private readonly ICarServices Services;

        public InviteService(ICarServices services)
        {
            Services = services;
        }

        /// <summary>
        /// The cast to the car-typed Facebook interface throws InvalidCastException if the service
        /// is another implementation.
        /// </summary>
        public void Invite()
        {
			((IFacebookService<CarFbMe, CarFbFriend>)Services.FacebookService).MobileAppInvites(
				new Uri("https://fb.me/APP_LINK_ID"),
				new Uri("http://cdn.example/Cars_FB_Banner1_1200x628.jpg"),
				OnInviteResult);
        }

		private void OnInviteResult(IAppInviteResult result)
		{
			Services.AnalyticsService.Helper.SendErrorInfoIfNotEmpty("InviteService", "OnInviteResult", result.Error);
		}
    }
}
