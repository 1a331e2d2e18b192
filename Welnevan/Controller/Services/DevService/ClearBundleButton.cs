/*
 * Developer button that calls Unity's Caching.CleanCache to clear cached downloaded asset bundles.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
	public class ClearBundleButton : IDevButton
	{
		private readonly ICarServices Services;

		public ClearBundleButton(ICarServices services)
		{
            this.Services = services;
        }

        public void Action()
        {
			Caching.CleanCache();
        }

        public string Title()
        {
            return "ClearBundle";
		}
	}
}
