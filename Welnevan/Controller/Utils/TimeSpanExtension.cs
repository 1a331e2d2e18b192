/*
 * Formats a TimeSpan as short text.
 */
namespace Welnevan.Controller.Utils {
    public static class TimeSpanExtension {
        public static string Humanize(this System.TimeSpan value) {
            // Only the Minutes and Seconds components are used, so hours are dropped. For example,
            // 1h 5m 7s gives "05:07".
            return $"{value.Minutes:D2}:{value.Seconds:D2}";
        }

        public static string HumanizeBig(this System.TimeSpan value) {
            if ((int) value.TotalHours == 0) {
                return $"{value.Minutes:D2}m {value.Seconds:D2}s";
            }
            // TotalHours is truncated and can exceed 24. For example, 26h 3m gives "26h 03m".
            return $"{(int)value.TotalHours:D1}h {value.Minutes:D2}m";

        }

        public static string Time(this System.TimeSpan value) {
            // Days are dropped because only the Hours component is used. For example, 1 day 2h 3m
            // 4s gives "02:03:04".
            return $"{value.Hours:D2}:{value.Minutes:D2}:{value.Seconds:D2}";
        }
    }
}
