/*
 * Updatable holder of one timed event of type T, replaced through Set and exposed as Contest with
 * a long Time. OnChanged and OnTimeChanged report changes, and two accessors return its id and
 * time when it exists.
 */
using System;

using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.TimedEventService
{
	public interface ITimedEventManager<T> : Updatable where T : TimedEvent
	{
		event Action<T> OnChanged;
		event Action<long> OnTimeChanged;

		T Contest { get; }
		long Time { get; }

		void Set(T timedEvent);
		int ReturnContestIdIfExists();
		long ReturnTimeIfExists();
	}
}
