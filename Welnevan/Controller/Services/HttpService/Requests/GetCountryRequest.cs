/*
 * Requests the player's country from the country endpoint; the parsed PackedCode is kept in code,
 * and CountryCode reads its code field.
 */
using System.Text;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class GetCountryRequest : HttpRequest, IExtendedRequest
	{
		public static readonly string Method = "country";
		public PackedCode code;

		public class PackedCode
		{
			public string code;
			public string format;
		}

		public string CountryCode
		{
			get { return code.code; }
		}
		
		public GetCountryRequest() : base(null, Method)
		{
		}
		
		public override void OnSuccess(string rawJson)
		{
			code = JSON.Parse<PackedCode>(rawJson);
			SuccessCallback.DynamicInvoke(this);
		}
		
		public string CreatePath(Parameters parameters)
		{
			// The path is awsApi followed by "country", with no trailing slash.
			return new StringBuilder(parameters.awsApi).Append(Method).ToString();
		}
	}
}
