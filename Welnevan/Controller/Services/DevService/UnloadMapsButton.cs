/*
 * Developer button that asks the asset bundle service to unload its maps through UnloadMaps.
 */
using System;
using Welnevan.Controller.Services.Game;

namespace Welnevan.Controller.Services.DevService
{
    public class UnloadMapsButton : IDevButton
    {
        private readonly ICarServices Services;

        public UnloadMapsButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
			Services.AssetBundleService.UnloadMaps();
        }

        public string Title()
        {
            return "UnloadMaps";
		}
	}
}
