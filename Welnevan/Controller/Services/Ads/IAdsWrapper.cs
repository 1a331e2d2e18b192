/*
 * Wraps ad calls keyed by an id string, with each Show outcome delivered to its own callback.
 */
using System;

namespace Welnevan.Controller.Services.Ads
{
	public interface IAdsWrapper
	{
		bool IsReady (string id);

		void Show (string id, Action<AdsShowResult> callback);
	}
}
