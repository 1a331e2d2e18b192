/*
 * Developer button that forces a full garbage collection with GC.Collect when pressed.
 */
using System;

namespace Welnevan.Controller.Services.DevService
{
	public class CollectGarbageButton : IDevButton
    {
        private readonly ICarServices Services;

        public CollectGarbageButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
			GC.Collect();
        }

        public string Title()
        {
            return "CollectGarbage";
		}
	}
}
