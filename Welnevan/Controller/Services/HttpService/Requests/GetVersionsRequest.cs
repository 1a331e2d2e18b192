/*
 * Downloads versions.json from the static URL and parses it into a Versions object before handing
 * this request to the success callback.
 */
using System.Text;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class GetVersionsRequest : HttpRequest, IDevRequest
	{
		public const string Name = "versions";

		public Versions Versions { get; set; }

		public GetVersionsRequest() : base(null, Name)
		{
		}
		
		public override void OnSuccess(string result)
		{
			Versions = JSON.Parse<Versions>(result);
			SuccessCallback.DynamicInvoke(this);
		}
		
		public string CreatePath(Parameters parameters)
		{
			return new StringBuilder(parameters.staticUrl).Append(Name).Append(".json").ToString();
		}
	}
}
