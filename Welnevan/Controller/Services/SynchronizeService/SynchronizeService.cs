using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using Welnevan.Controller.Services.UpdateService.Promises;
using Welnevan.Model;

namespace Welnevan.Controller.Services.SynchronizeService
{
	/// <summary>
	/// Synchronizes the game state with the player's Cognito dataset (AwsService) when the player is connected
	/// (logged in with Facebook): one run at a time, with BlockingSynchronizeGameStatePromise; a request made
	/// during a run starts one more run afterwards, since the state may have changed meanwhile. Without a
	/// connection there is nothing to synchronize and the caller goes on at once.
	/// </summary>
	public class SynchronizeService : ISynchronizeService
	{
		private readonly ICarServices Services;
		/// <summary>
		/// Running holds the callbacks of the current run. Waiting holds those that came in during
		/// it and belong to the next run.
		/// </summary>
		private readonly List<KeyValuePair<Action, Action>> Running = new List<KeyValuePair<Action, Action>>();
		private readonly List<KeyValuePair<Action, Action>> Waiting = new List<KeyValuePair<Action, Action>>();
		private BlockingSynchronizeGameStatePromise promise;
		private bool inProgress;
		private bool runAgain;

		public SynchronizeService(ICarServices services)
		{
			Services = services;
		}

		public SynchronizationFailType FailReason { get; private set; }

		public void SynchronizeIfConnected()
		{
			SynchronizeIfConnected(null, null);
		}

		public void SynchronizeIfConnected(Action onSuccess, Action onFail)
		{
			if (!IsConnected())
			{
				// Without a connection this counts as success, and onFail is never called.
				if (onSuccess != null)
				{
					onSuccess();
				}
				return;
			}

			if (inProgress)
			{
				// Any number of requests during one run still cause only one extra run.
				runAgain = true;
				Waiting.Add(new KeyValuePair<Action, Action>(onSuccess, onFail));
				return;
			}

			Running.Add(new KeyValuePair<Action, Action>(onSuccess, onFail));
			Run();
		}

		public void SetFailReason(SynchronizationFailType type)
		{
			FailReason = type;
			if (type != SynchronizationFailType.NONE)
			{
				Services.AnalyticsService.ErrorEvent(GAErrorSeverity.Warning, "Synchronization failed: " + type);
			}
		}

		private bool IsConnected()
		{
			return Services.FacebookService.IsLoggedIn && Services.GameStateService.GameState != null;
		}

		private void Run()
		{
			// One promise is made and reused for every run, so its handlers are attached only
			// once.
			if (promise == null)
			{
				promise = new BlockingSynchronizeGameStatePromise(Services);
				promise.OnDone += OnDone;
				promise.OnBroke += OnBroke;
			}

			inProgress = true;
			promise.Execute();
		}

		private void OnDone()
		{
			// Only success clears FailReason. A broken run leaves it as SetFailReason last set it.
			SetFailReason(SynchronizationFailType.NONE);
			Finish(true);
		}

		private void OnBroke()
		{
			Finish(false);
		}

		private void Finish(bool result)
		{
			inProgress = false;
			// Copied and cleared before any next run starts, so the next run's callbacks never get
			// this run's result.
			var callbacks = Running.ToArray();
			Running.Clear();

			if (runAgain)
			{
				runAgain = false;
				Running.AddRange(Waiting);
				Waiting.Clear();
				Run();
			}

			// Callbacks run only after a follow-up run, if any, has started.
			for (int i = 0; i < callbacks.Length; i++)
			{
				var callback = result ? callbacks[i].Key : callbacks[i].Value;
				if (callback != null)
				{
					callback();
				}
			}
		}
	}
}
