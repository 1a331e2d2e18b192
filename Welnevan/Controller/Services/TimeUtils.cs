using System;

namespace Welnevan.Controller.Services
{
    /// <summary>
    /// Wall-clock time for timestamps: Time is milliseconds since the Unix epoch (UTC),
    /// UtcOffset the local time zone's offset from UTC in milliseconds (Time + UtcOffset is local time).
    /// The clock is read once at the start and then runs with the engine's time since startup, so that
    /// the game's timers follow its frames (and never run backwards when the engine starts anew).
    /// </summary>
    public static class TimeUtils
    {
        private static long startTime = -1;
        private static float lastSinceStartup;
        private static long lastTime;

        public static long Time
        {
            get
            {
                float sinceStartup = UnityEngine.Time.realtimeSinceStartup;
                // The clock is re-anchored on the first read and whenever realtimeSinceStartup has
                // gone back.
                if (startTime < 0 || sinceStartup < lastSinceStartup)
                {
                    // Max with lastTime keeps the clock from going back. A device clock at 900
                    // after a last reading of 1,000 anchors at 1,000.
                    startTime = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), lastTime) - (long) (sinceStartup * 1000f);
                }
                lastSinceStartup = sinceStartup;
                // Fractions of a millisecond are truncated.
                lastTime = startTime + (long) (sinceStartup * 1000f);
                return lastTime;
            }
        }

        /// <summary>
        /// A device's clock runs on while the app is closed: the time goes on from at least this one (ms since 1970).
        /// </summary>
        public static void Continue(long time)
        {
            lastTime = Math.Max(lastTime, time);
            // The next read re-anchors, starting from at least the given time.
            startTime = -1;
        }

        public static long UtcOffset
        {
            // This is the offset of now, so it follows daylight-saving changes.
            get { return (long) TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMilliseconds; }
        }
    }
}
