/*
 * Exception raised for a failed request that has no error callback; the request overload names the
 * request's runtime type in the message.
 */
using System;

namespace Welnevan.Controller.Services.HttpService
{
	public class HttpException : Exception
	{
		public HttpException() : base("Request cannot proceed!")
		{
		}
		
		public HttpException(IHttpRequest request) : base("Request of type " + request.GetType() + "  cannot proceed!")
		{
		}
	}
}
