/*
 * Developer button that adds a heart-ask request, already older than its lifetime, to the request
 * service's list, but only once settings content is loaded.
 */
using System;
using Welnevan.Model;
using Welnevan.Model.Facebook;
using Welnevan.Model.Social;

namespace Welnevan.Controller.Services.DevService
{
	public class AddExpiredHeartAskButton : IDevButton
	{
		private readonly ICarServices Services;

		public AddExpiredHeartAskButton(ICarServices services)
		{
			this.Services = services;
		}

		public void Action()
		{
			if (Services.SettingsService.Content != null)
			{
				Services.RequestService.Requests.Add(CreateExpiredHeartAskRequest());
			}
		}

		public string Title()
		{
			return "AddExpiredHeartAsk";
		}

		private IRequestModel CreateExpiredHeartAskRequest()
		{
			FbRequest request = new FbRequest();
			// Multiplying lifeTime by 10000 turns milliseconds into 100-nanosecond ticks, so a
			// lifeTime of 60000 moves the time back 60 seconds. The lifeTime used is the
			// HEART_ASK_REPLY type's. The "+0000" suffix is literal text, while the time itself is
			// local.
			request.created_time = new DateTime(
				DateTime.Now.Ticks - Services.SettingsService.GetRequestByType(REQUEST_TYPE.HEART_ASK_REPLY).lifeTime * 10000L).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'+0000'");			
			// Fixed ids and names make every request this button creates identical.
			request.id = "1000000000000000_100000000000001_HEART_ASK";
			request.data = REQUEST_TYPE.HEART_ASK.ToString();
			request.from = new FbRequestUser();
			request.from.id = "100000000000002";
			request.from.name = "HEART_ASK";
			request.to = new FbRequestUser();
			request.to.id = "100000000000001";
			request.to.name = "TestUser";
			return new RequestModel(request);
		}
	}
}
