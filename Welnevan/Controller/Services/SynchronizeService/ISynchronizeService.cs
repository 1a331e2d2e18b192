/*
 * Synchronises only when connected, optionally with success and fail callbacks, and records a
 * SynchronizationFailType reason.
 */
using System;
using Welnevan.Model;

namespace Welnevan.Controller.Services.SynchronizeService
{
	public interface ISynchronizeService 
	{
		void SynchronizeIfConnected();
		void SynchronizeIfConnected(Action onSuccess, Action onFail);
		void SetFailReason(SynchronizationFailType type);
	}
}
