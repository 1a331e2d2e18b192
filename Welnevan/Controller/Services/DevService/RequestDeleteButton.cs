/*
 * Developer button that asks the request service to delete all requests through DeleteAll.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
	public class RequestDeleteButton : IDevButton
	{
		private readonly ICarServices Services;

		public RequestDeleteButton(ICarServices services)
		{
            this.Services = services;
        }

        public void Action()
        {
			Services.RequestService.DeleteAll();
        }

        public string Title()
        {
            return "RequestDelete";
		}
	}
}
