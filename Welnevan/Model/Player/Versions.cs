/*
 * Version numbers for settings, platform builds, assets, map, app and bundle, plus the list of
 * active A/B tests. bundleVersion is the only fraction-capable field.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Player
{
    public class Versions
    {
        public int settingsVersion;
        public int appleVersion;
        public int androidVersion;
        public int assetsVersion;
        public int mapVersion;
        public int appVersion;
        public double bundleVersion;
        public List<AbTest> tests;
    }
}
