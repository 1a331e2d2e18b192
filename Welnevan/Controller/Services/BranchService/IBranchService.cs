/*
 * Tracks Branch credits with a change event, and offers Init, Share and a Redeem that reports
 * success through a callback.
 */
using System;

namespace Welnevan.Controller.Services.BranchService
{
	public interface IBranchService
	{
		int Credits { get; }

		event Action<int> OnCreditsChanged;

		void Init ();
		void Share ();
		void Redeem (int count, Action<bool> onComplete);
	}
}
