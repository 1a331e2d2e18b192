/*
 * Holds an UnlockState that Unlock changes, with an OnUnlock event that carries the state.
 */
using System;
using Welnevan.Model;

namespace Welnevan.Controller.Services.UnlockService
{
	public interface IUnlocker
	{
		event Action<UnlockState> OnUnlock;
		UnlockState State { get; }
		void Unlock(UnlockState state);
		void OnGameStateSet();
	}
}
