/*
 * Holds social request models, which can be looked up from an FbRequest, counted, and replaced
 * wholesale through SetRequests. Deletions, ask-for sends and reply sends each have an event
 * carrying a RequestResult, and OnRequestsCountChange signals count updates. OnRequestDeleted lets
 * a caller report the result of one deletion back to the service. Expiry is checked per request,
 * and Helper offers bulk acceptance.
 */
using System;
using System.Collections.Generic;

using Welnevan.Model;
using Welnevan.Model.Facebook;
using Welnevan.Model.Social;
using Welnevan.Controller.Services.RequestService.Helper;

namespace Welnevan.Controller.Services.RequestService
{
	public interface IRequestService
	{
		IRequestModel GetRequest(FbRequest fbRequest);
		List<IRequestModel> Requests { get; }
		SentRequestsModel SentRequestsModel { get; }
		int RequestsCount { get; }
		event Action OnRequestsCountChange;
		event Action<RequestResult> OnRepliesSent;
		event Action<RequestResult> OnRequestsDeleted;
		event Action<RequestResult> OnAskForRequestsSent;
		IRequestHelper Helper { get; }

		void Delete(IRequestModel request);
		void DeleteAll();
		void SendAskFor(string message, string title, List<string> to);
		void SendReply(string message, string title, List<string> to);
		void SetRequests(List<IRequestModel> requests);
		void OnRequestDeleted(IRequestModel model, RequestResult result);
		bool IsExpired(IRequestModel request);
	}
}
