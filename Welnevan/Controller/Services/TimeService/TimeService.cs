using System;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.TimeService
{
	/// <summary>
	/// The game's clock in milliseconds since the Unix epoch (UTC). ClientTime is the device's clock
	/// (TimeUtils.Time); Time is the server's time as far as it is known: the device's clock plus the
	/// offset learnt by Synchronize(serverTime), so timers survive a wrong device clock.
	/// Timers measure elapsed game-clock time and can be paused.
	/// </summary>
	public class TimeService : ITimeService
	{
		private class Timer
		{
			public long start;
			/// <summary>
			/// -1 means not paused.
			/// </summary>
			public long pausedAt = -1;
			public long pausedTotal;
		}

		private const long MsPerDay = 24L * 60L * 60L * 1000L;
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private readonly IApplicationServices Services;
		private readonly Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
		private long serverOffset;
		private int nextTimerId;

		public TimeService(IApplicationServices services)
		{
			Services = services;
		}

		public float DeltaTime
		{
			get { return UnityEngine.Time.deltaTime; }
		}

		public long Time
		{
			// The offset stays 0 until the first Synchronize, so Time equals ClientTime until
			// then.
			get { return ClientTime + serverOffset; }
		}

		public long ClientTime
		{
			get { return TimeUtils.Time; }
		}

		public long ClientUtcOffset
		{
			get { return TimeUtils.UtcOffset; }
		}

		public void Synchronize(long serverTime)
		{
			// A server time of 1,000,000 against a client time of 999,400 gives an offset of 600.
			// Each call replaces the offset.
			serverOffset = serverTime - ClientTime;
		}

		public string StartTimer()
		{
			nextTimerId++;
			// Ids are unique only for this instance; a new TimeService starts again at timer_1.
			string id = "timer_" + nextTimerId;
			// The timer runs on Time, so a Synchronize while it runs shifts its reading by the
			// change of the offset.
			timers[id] = new Timer { start = Time };
			return id;
		}

		public void RemoveTimer(string id)
		{
			if (id != null)
			{
				timers.Remove(id);
			}
		}

		public long GetTime(string id)
		{
			Timer timer;
			if (id == null || !timers.TryGetValue(id, out timer))
			{
				// A null or unknown id reads 0, the same as a timer just started.
				return 0;
			}
			// While paused, the reading stays frozen at pausedAt.
			long end = timer.pausedAt >= 0 ? timer.pausedAt : Time;
			return end - timer.start - timer.pausedTotal;
		}

		public void PauseTimer(string id)
		{
			Timer timer;
			// A second pause keeps the first pause's moment.
			if (id != null && timers.TryGetValue(id, out timer) && timer.pausedAt < 0)
			{
				timer.pausedAt = Time;
			}
		}

		public void ResumeTimer(string id)
		{
			Timer timer;
			if (id != null && timers.TryGetValue(id, out timer) && timer.pausedAt >= 0)
			{
				// Paused at 5,000 and resumed at 7,000 adds 2,000 to pausedTotal.
				timer.pausedTotal += Time - timer.pausedAt;
				timer.pausedAt = -1;
			}
		}

		/// <summary>The game's time shifted by a UTC offset (ms): the wall-clock time of that time zone.</summary>
		public long GetLocalTime(long timeOffset)
		{
			return Time + timeOffset;
		}

		public long DateTimeToMs(DateTime d)
		{
			// An Unspecified kind is taken as UTC.
			DateTime utc = d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : d;
			return (long) (utc - Epoch).TotalMilliseconds;
		}

		public DateTime MsToDateTime(long ms)
		{
			return Epoch.AddMilliseconds(ms);
		}

		/// <summary>How many whole periods of the given duration have passed from time until now.</summary>
		public long GetPeriod(long time, long duration)
		{
			if (duration <= 0)
			{
				return 0;
			}
			long elapsed = Time - time;
			// A start at 0 with a duration of 1,000 and now at 2,500 gives 2. A start in the
			// future gives 0.
			return elapsed <= 0 ? 0 : elapsed / duration;
		}

		/// <summary>The number of calendar days (in the device's time zone) between two times, never negative.</summary>
		public int GetTimeDifferenceInDays(long time1, long time2)
		{
			// The current UTC offset is applied to both times. FloorDiv keeps times before the
			// epoch in the right day.
			long day1 = FloorDiv(time1 + ClientUtcOffset, MsPerDay);
			long day2 = FloorDiv(time2 + ClientUtcOffset, MsPerDay);
			return (int) Math.Abs(day2 - day1);
		}

		private static long FloorDiv(long a, long b)
		{
			long q = a / b;
			// FloorDiv(-1, 1000) is -1, whereas -1 / 1000 truncates to 0.
			return (a % b != 0 && (a < 0) != (b < 0)) ? q - 1 : q;
		}
	}
}
