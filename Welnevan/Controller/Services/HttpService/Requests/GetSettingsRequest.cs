/*
 * Downloads a settings binary from the static URL, chosen by version, locale and test id, and
 * keeps the reply text unparsed in Settings.
 */
using System;
using System.Text;

namespace Welnevan.Controller.Services.HttpService.Requests
{
	public class GetSettingsRequest : HttpRequest, IDevRequest
	{
		public const string Name = "settings";
		public readonly int Version;
		public readonly string Locale;
		public readonly int TestId;

		public string Settings { get; set; }

		public GetSettingsRequest(int testId, string locale, int version) : base(null, Name)
		{
			TestId = testId;
			Locale = locale;
			Version = version;
		}
		
		public override void OnSuccess(string result)
		{
			Settings = result;
			SuccessCallback.DynamicInvoke(this);
		}
		
		public string CreatePath(Parameters parameters)
		{
			// Example: version 3, locale "en" and test 2 give staticUrl +
			// "settings/settings_3/settings_en_2.bin".
			return new StringBuilder(parameters.staticUrl).Append(Name).Append("/").Append("settings_").Append(Version)
				.Append("/settings_").Append(Locale).Append("_").Append(TestId).Append(".bin").ToString();
		}
	}
}
