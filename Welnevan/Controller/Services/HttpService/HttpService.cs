/*
 * Sends HTTP requests one at a time through a FIFO queue. Send stores the callbacks and enqueues
 * the request; ManageQueue pops the next one, builds its URL and picks GET, form POST or JSON
 * POST. Either outcome clears ActiveRequest and starts the next request. Callbacks run while
 * ActiveRequest is still set, so a Send made from inside one waits in the queue.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.URLBuilderService;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.HttpService
{
	[LogAttributes("HttpService")]
	public class HttpService : IHttpService
	{
		public OnAnyRequest OnAnyRequest { get; set;}
		/// <summary>
		/// Non-null exactly while a request is in flight; Send starts the queue only when it is
		/// null.
		/// </summary>
		public IHttpRequest ActiveRequest;

		readonly Queue<IHttpRequest> requestQueue = new Queue<IHttpRequest>();
		readonly IURLBuilderService urlBuilder;
		readonly IWwwService wwwService;
		
		public HttpService(IURLBuilderService urlBuilder, IWwwService wwwService)
		{
			this.urlBuilder = urlBuilder;
			this.wwwService = wwwService;
		}
		
		public virtual void Send<T>(T request, Action<T> onSuccess, Action<int> onError = null) where T: IHttpRequest
		{
			request.SuccessCallback = onSuccess;
			request.ErrorCallback = onError;
			requestQueue.Enqueue(request);
			if (ActiveRequest == null)
			{
				ManageQueue();
			}
		}
		
		private void ManageQueue()
		{
			if (requestQueue.Count > 0)
			{
				ActiveRequest = requestQueue.Dequeue();
				ActiveRequest.Url = urlBuilder.CreateURL(ActiveRequest);
				SendActiveRequest();
			}
		}
		
		private void SendActiveRequest()
		{
			// Compressed requests always go as GET, ahead of PostData or Body, and PostData takes
			// precedence over Body.
			if (urlBuilder.IsCompressed(ActiveRequest))
			{
				wwwService.SendGetRequest(ActiveRequest.Url, OnCompressedRequestSuccess, OnRequestFailure);
			}
			else if (ActiveRequest.PostData != null)
			{
				wwwService.SendPostRequest(ActiveRequest.Url, OnRequestSuccess, OnRequestFailure, ActiveRequest.PostData);
			}
			else if (ActiveRequest.Body != null)
			{
				wwwService.SendJsonPostRequest(ActiveRequest.Url, OnRequestSuccess, OnRequestFailure, ActiveRequest.Body);
			}
			else
			{
				wwwService.SendGetRequest(ActiveRequest.Url, OnRequestSuccess, OnRequestFailure);
			}
		}
		
		private void OnCompressedRequestSuccess(RequestResponse response)
		{
			response.text = response.bytes.Decompress(1024);
			OnRequestSuccess(response);
		}
		
		private void OnRequestSuccess(RequestResponse response)
		{
			ActiveRequest.rawResponse = response;
			ActiveRequest.OnSuccess(response.text);
			RequestFinished();
		}
		
		private void OnRequestFailure(RequestResponse response)
		{
			ActiveRequest.rawResponse = response;
			if (ActiveRequest.ErrorCallback != null)
			{
				ActiveRequest.ErrorCallback(response.code);
				RequestFinished();
				return;
			}
			
			// Kept because RequestFinished clears ActiveRequest; the next queued request is
			// already sent before this exception propagates.
			var failedRequest = ActiveRequest;
			RequestFinished();
			throw new HttpException(failedRequest);
		}
		
		private void RequestFinished()
		{
			// Listeners get the finished request, on success or failure, before it is cleared.
			OnAnyRequest?.Invoke(ActiveRequest);
			ActiveRequest = null;
			ManageQueue();
		}
	}
}
