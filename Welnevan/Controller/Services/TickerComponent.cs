/*
 * Runs callbacks for the services from one MonoBehaviour. Update first runs next-frame calls, then
 * one-shot delays, repeats and clock-timed calls, and LateUpdate runs end-of-frame calls. Each
 * call goes through Run, which logs an exception and goes on with the rest. CallAt calls stay
 * queued until Setup supplies the clock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Welnevan.Controller.Services.TimeService;

namespace Welnevan.Controller.Services
{
	/// <summary>
	/// The MonoBehaviour behind TickerService. Actions added with AddAction run on every Tick (the
	/// services' frame); delayed and repeating calls count game time (Time.deltaTime) in Update;
	/// CallAt waits for a moment of the ITimeService's clock (ms); CallInNextFrame runs on the next
	/// Update, CallAtTheEndOfFrame in this frame's LateUpdate.
	/// </summary>
	public class TickerComponent : MonoBehaviour, ITickerComponent
	{
		/// <summary>
		/// Used for both one-shot and repeating calls. remaining counts down in seconds, and
		/// interval is set only for repeating calls (0 otherwise).
		/// </summary>
		private class DelayedCall
		{
			public Action action;
			public float remaining;
			public float interval;
		}

		private class TimedCall
		{
			public Action action;
			/// <summary>
			/// Moment in milliseconds on the ITimeService clock.
			/// </summary>
			public long time;
		}

		private readonly List<Action> actions = new List<Action>();
		private readonly List<DelayedCall> delayedCalls = new List<DelayedCall>();
		private readonly List<DelayedCall> repeatingCalls = new List<DelayedCall>();
		private readonly List<TimedCall> timedCalls = new List<TimedCall>();
		/// <summary>
		/// Key is Time.frameCount at queueing. The call runs in the first Update whose frame count
		/// is greater.
		/// </summary>
		private readonly List<KeyValuePair<int, Action>> nextFrameCalls = new List<KeyValuePair<int, Action>>();
		private readonly List<Action> endOfFrameCalls = new List<Action>();

		private ITimeService timeService;

		public void Setup(ITimeService timeService)
		{
			this.timeService = timeService;
		}

		public void AddAction(Action action)
		{
			// A delegate that is already registered is not added again, so one RemoveAction
			// removes it.
			if (action != null && !actions.Contains(action))
			{
				actions.Add(action);
			}
		}

		public void RemoveAction(Action action)
		{
			actions.Remove(action);
		}

		public void Tick()
		{
			// Iterating a copy lets actions add or remove others. Contains skips one removed
			// earlier in this pass, and one added waits for the next Tick.
			foreach (Action action in actions.ToArray())
			{
				if (actions.Contains(action))
				{
					Run(action);
				}
			}
		}

		public void DelayCall(Action action, float delay)
		{
			if (action == null)
			{
				return;
			}
			// A delay of zero or less fires in the next Update.
			delayedCalls.Add(new DelayedCall { action = action, remaining = delay });
		}

		public void CancelCall(Action action)
		{
			delayedCalls.RemoveAll(c => c.action == action);
		}

		public void CancelAllCalls()
		{
			delayedCalls.Clear();
			repeatingCalls.Clear();
			timedCalls.Clear();
			nextFrameCalls.Clear();
			endOfFrameCalls.Clear();
		}

		public void CallRepeating(Action action, float interval)
		{
			if (action == null)
			{
				return;
			}
			// The first run comes after one interval, not at once.
			repeatingCalls.Add(new DelayedCall { action = action, remaining = interval, interval = interval });
		}

		public void CancelCallRepeating(Action action)
		{
			repeatingCalls.RemoveAll(c => c.action == action);
		}

		public void CallAt(Action action, long time)
		{
			if (action == null)
			{
				return;
			}
			timedCalls.Add(new TimedCall { action = action, time = time });
		}

		public void CancelCallAt(Action action)
		{
			timedCalls.RemoveAll(c => c.action == action);
		}

		public void CallInNextFrame(Action action)
		{
			if (action == null)
			{
				return;
			}
			// Queued from an Update, the call skips the rest of this frame, because its Key equals
			// the current frame count.
			nextFrameCalls.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		public void CallAtTheEndOfFrame(Action action)
		{
			if (action != null)
			{
				endOfFrameCalls.Add(action);
			}
		}

		public void RunCororutine(IEnumerator enumerator, Action onSuccess)
		{
			StartCoroutine(RunAndNotify(enumerator, onSuccess));
		}

		private IEnumerator RunAndNotify(IEnumerator enumerator, Action onSuccess)
		{
			// Waits for the nested coroutine to finish before onSuccess.
			yield return StartCoroutine(enumerator);
			if (onSuccess != null)
			{
				onSuccess();
			}
		}

		private void Update()
		{
			RunNextFrameCalls();
			RunDelayedCalls(Time.deltaTime);
			RunRepeatingCalls(Time.deltaTime);
			RunTimedCalls();
		}

		private void LateUpdate()
		{
			if (endOfFrameCalls.Count > 0)
			{
				// Copying and clearing first makes calls added while running wait for the next
				// LateUpdate.
				Action[] calls = endOfFrameCalls.ToArray();
				endOfFrameCalls.Clear();
				foreach (Action call in calls)
				{
					Run(call);
				}
			}
		}

		private void RunNextFrameCalls()
		{
			int frame = Time.frameCount;
			// Calls queued while these run carry this frame's number, so they stay for the next
			// frame.
			List<KeyValuePair<int, Action>> due = nextFrameCalls.FindAll(c => c.Key < frame);
			if (due.Count == 0)
			{
				return;
			}
			nextFrameCalls.RemoveAll(c => c.Key < frame);
			foreach (KeyValuePair<int, Action> call in due)
			{
				Run(call.Value);
			}
		}

		private void RunDelayedCalls(float deltaTime)
		{
			foreach (DelayedCall call in delayedCalls.ToArray())
			{
				call.remaining -= deltaTime;
				// Remove fails for a call that an earlier callback cancelled in this pass, so it
				// does not run.
				if (call.remaining <= 0f && delayedCalls.Remove(call))
				{
					Run(call.action);
				}
			}
		}

		private void RunRepeatingCalls(float deltaTime)
		{
			foreach (DelayedCall call in repeatingCalls.ToArray())
			{
				call.remaining -= deltaTime;
				if (call.remaining <= 0f && repeatingCalls.Contains(call))
				{
					// The leftover is kept, so timing does not drift. With interval 0.5 and
					// deltaTime 0.2, remaining goes 0.3, 0.1, -0.1, fires, then becomes 0.4. Max
					// limits it to one run per Update.
					call.remaining += Mathf.Max(call.interval, deltaTime);
					Run(call.action);
				}
			}
		}

		private void RunTimedCalls()
		{
			if (timeService == null || timedCalls.Count == 0)
			{
				return;
			}
			// The clock is read once for the whole pass.
			long now = timeService.Time;
			foreach (TimedCall call in timedCalls.ToArray())
			{
				if (call.time <= now && timedCalls.Remove(call))
				{
					Run(call.action);
				}
			}
		}

		private static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
