/*
 * Resolves the country code once. On each update-service completion it uses the code cached in
 * player prefs if one exists. Otherwise it requests the code over HTTP and caches the answer. It
 * unsubscribes after a cache hit, a success or an error, so a failed request is not retried by
 * later completions.
 */
using Welnevan.Controller.Services.HttpService.Requests;

namespace Welnevan.Controller.Services.PlayerService
{
    public class CountryDetector : ICountryDetector
    {
		private readonly ICarServices Services;
		
		public bool IsDetected { get { return !string.IsNullOrEmpty(CountryCode); } }
		public string CountryCode { get; private set; }

		public CountryDetector(ICarServices services)
		{
			Services = services;
			Services.UpdateService.OnComplete += Refresh;
		}

		private void Refresh()
		{
			// Once a code is set, any further completion events return at once.
			if (IsDetected) { return; }

			if (Services.PlayerPrefsService.HasKey("country")) {
				CountryCode = Services.PlayerPrefsService.GetString("country");
				Services.UpdateService.OnComplete -= Refresh;
				return;
			}

			Services.HttpService.Send(new GetCountryRequest(), OnSuccess, OnError);
		}

		private void OnSuccess(GetCountryRequest request)
		{
			Services.UpdateService.OnComplete -= Refresh;
			CountryCode = request.CountryCode;
			Services.PlayerPrefsService.SaveString("country", request.CountryCode);
		}
		
		private void OnError(int errorCode)
		{
			Services.UpdateService.OnComplete -= Refresh;
		}
	}
}
