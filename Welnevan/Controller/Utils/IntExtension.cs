/*
 * Formats integers with the invariant culture: ToD4String pads to four digits (7 gives "0007", -7
 * gives "-0007"), and ToThousandsComma groups with commas (1234567 gives "1,234,567").
 */
using System.Globalization;

namespace Welnevan.Controller.Utils {
    public static class IntExtension {
        public static string ToD4String(this int value) {
            return value.ToString("D4", CultureInfo.InvariantCulture);
        }

        public static string ToThousandsComma(this int value) {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }
    }
}
