/*
 * Time source with frame DeltaTime, long times adjusted through Synchronize with a server time,
 * and client time with its UTC offset. Timers are started under a returned string id, then paused,
 * resumed, read or removed by that id. Helpers convert between milliseconds and DateTime and
 * compute periods and day differences.
 */
using System;

namespace Welnevan.Controller.Services.TimeService
{
	public interface ITimeService 
	{
		float DeltaTime { get; }
		long Time { get; }
		long ClientTime { get; }
		long ClientUtcOffset { get; }

		void Synchronize(long serverTime);
		string StartTimer();
		void RemoveTimer(string id);
		long GetTime(string id);
		long GetLocalTime(long timeOffset);
		void ResumeTimer(string id);
		void PauseTimer(string id);
		long DateTimeToMs(DateTime d);
		DateTime MsToDateTime(long ms);
		long GetPeriod(long time, long duration);
		int GetTimeDifferenceInDays(long time1, long time2);
	}
}
