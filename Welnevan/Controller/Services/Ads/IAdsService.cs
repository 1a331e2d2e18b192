/*
 * Defines three ad outcomes and an ad service whose Show reports its outcome through the OnResult
 * event, not a return value.
 */
using System;

namespace Welnevan.Controller.Services.Ads
{
	public enum AdsShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public interface IAdsService
	{
		event Action<AdsShowResult> OnResult;

		bool IsEligible ();
		void Show ();
		bool IsReady ();
	}
}
