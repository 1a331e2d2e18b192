/*
 * Developer button that logs the app's clock, the device's local time, the UTC offset, and the
 * clock plus offset.
 */
using System;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.DevService
{
	public class ShowSystemClock : IDevButton
	{
		private readonly ICarServices Services;

		public ShowSystemClock(ICarServices services)
		{
			this.Services = services;
		}


		public void Action()
		{
			Logger.Log(this, "TimeUtils.Time " + TimeSpan.FromMilliseconds(TimeUtils.Time).Time());
			Logger.Log(this, "System.DateTime.Now " + DateTime.Now);
			Logger.Log(this, "UtcOffset " + TimeUtils.UtcOffset);
			// Both values are treated as milliseconds: a Time of 3600000 plus an offset of 7200000
			// gives a span of three hours.
			Logger.Log(this, "TimeUtils.CurrentTimestamp " + TimeSpan.FromMilliseconds((TimeUtils.Time + TimeUtils.UtcOffset)).Time());
		}

		public string Title()
		{
			return "ShowSystemClock";
		}
	}
}
