/*
 * Downloads discounts.json from the static URL and keeps the body as an unparsed string in
 * Discounts for the success callback.
 */
using System.Text;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class GetDiscountsRequest : HttpRequest, IDiscountsRequest, IDevRequest
	{
		public const string Name = "discounts";

		public string Discounts { get; set; }

		public GetDiscountsRequest() : base(null, Name)
		{
		}
		
		public override void OnSuccess(string result)
		{
			Discounts = result;
			SuccessCallback.DynamicInvoke(this);
		}
		
		public string CreatePath(Parameters parameters)
		{
			return new StringBuilder(parameters.staticUrl).Append(Name).Append(".json").ToString();
		}
	}
}
