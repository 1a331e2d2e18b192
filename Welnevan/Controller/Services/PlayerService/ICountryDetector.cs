/*
 * Reports whether a country was detected, and its country code string.
 */
namespace Welnevan.Controller.Services.PlayerService
{
	public interface ICountryDetector
	{
		bool IsDetected { get; }
		string CountryCode { get; }

	}
}
