/*
 * Gives services per-frame actions, delayed, repeating and timed calls, and coroutines by
 * forwarding each call to a TickerComponent. The constructor creates a GameObject named "Ticker",
 * adds the component to it and passes it the time service. Remove destroys that GameObject; every
 * other method forwards to the component, so calls made after Remove reach a destroyed component.
 */
using System;
using System.Collections;
using UnityEngine;
using Welnevan.Controller.Services.TimeService;

namespace Welnevan.Controller.Services
{
	public class TickerService : ITickerService
	{
		public TickerService(ITimeService timeService)
		{
			this.tickerBehaviour = new GameObject("Ticker").AddComponent<TickerComponent>();
			this.tickerBehaviour.Setup(timeService);
		}

		public void AddAction(Action action)
		{
			this.tickerBehaviour.AddAction(action);
		}

		public void RemoveAction(Action action)
		{
			this.tickerBehaviour.RemoveAction(action);
		}

		public void Remove()
		{
			// DestroyImmediate removes the object at once instead of at the end of the frame. Any
			// exception is caught and only its message logged, so Remove does not pass it on.
			try {
				if (this.tickerBehaviour != null) {
					UnityEngine.Object.DestroyImmediate(this.tickerBehaviour.gameObject);
				}
			} catch (Exception ex) {
				Debug.Log(ex.Message);
			}
		}

		public void DelayCall(Action action, float delay)
		{
			this.tickerBehaviour.DelayCall(action, delay);
		}

		public void CancelAllCalls()
		{
			this.tickerBehaviour.CancelAllCalls();
		}

		public void CallAtTheEndOfFrame(Action action)
		{
			this.tickerBehaviour.CallAtTheEndOfFrame(action);
		}

		public void CancelCall(Action action)
		{
			this.tickerBehaviour.CancelCall(action);
		}

		public void CallRepeating(Action action, float interval)
		{
			this.tickerBehaviour.CallRepeating(action, interval);
		}

		public void CancelCallRepeating(Action action)
		{
			this.tickerBehaviour.CancelCallRepeating(action);
		}

		public void RunCororutine(IEnumerator enumerator, Action onSuccess)
		{
			this.tickerBehaviour.RunCororutine(enumerator, onSuccess);
		}

		public void CallInNextFrame(Action action)
		{
			this.tickerBehaviour.CallInNextFrame(action);
		}

		public void StartCoroutine(IEnumerator action) 
		{
			this.tickerBehaviour.StartCoroutine(action);
		}

		public void StopCoroutine (IEnumerator action)
		{
			this.tickerBehaviour.StopCoroutine(action);
		}

		public void Tick()
		{
			this.tickerBehaviour.Tick();
		}

		public void CallAt(Action action, long time)
		{
			this.tickerBehaviour.CallAt(action, time);
		}

		public void CancelCallAt(Action action)
		{
			this.tickerBehaviour.CancelCallAt(action);
		}

		/// <summary>
		/// Assigned once in the constructor and never reassigned; every public method depends on
		/// it.
		/// </summary>
		private ITickerComponent tickerBehaviour;
	}
}
