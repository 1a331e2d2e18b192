/*
 * Declares a component tied to a Unity GameObject that schedules actions: added to a tick list,
 * after a delay, at the end of the frame or in the next frame, repeatedly, or at a given time,
 * with coroutine helpers. Setup hands it the time service.
 */
using System;
using System.Collections;
using UnityEngine;
using Welnevan.Controller.Services.TimeService;

namespace Welnevan.Controller.Services
{
	public interface ITickerComponent
	{
		GameObject gameObject { get; }

		void Setup(ITimeService timeService);
		void AddAction(Action action);
		void RemoveAction(Action action);
		void DelayCall(Action action, float delay);
		void CancelAllCalls();
		void CallAtTheEndOfFrame(Action action);
		void CancelCall(Action action);
		void CallRepeating(Action action, float interval);
		void CancelCallRepeating(Action action);
		void RunCororutine(IEnumerator enumerator, Action onSuccess);
		void CallInNextFrame(Action action);
		Coroutine StartCoroutine(IEnumerator routine);
		void StopCoroutine(IEnumerator routine);
		void Tick();
		void CallAt(Action action, long time);
		void CancelCallAt(Action action);
	}
}
