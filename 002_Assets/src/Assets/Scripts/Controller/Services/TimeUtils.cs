using System;

namespace Welnevan.Controller.Services
{
    /// <summary>
    /// Wall-clock time for timestamps: Time is milliseconds since the Unix epoch (UTC),
    /// UtcOffset the local time zone's offset from UTC in milliseconds (Time + UtcOffset is local time).
    /// </summary>
    public static class TimeUtils
    {
        public static long Time
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        }

        public static long UtcOffset
        {
            get { return (long) TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMilliseconds; }
        }
    }
}
