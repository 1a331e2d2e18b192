// Stand-in for Fabric Crashlytics (Fabric.Crashlytics), a crash reporter that is not here: takes the calls and logs them, crashing nothing.
namespace Fabric.Crashlytics
{
    public class Crashlytics
    {
        private Crashlytics()
        {
        }

        public static void Crash()
        {
            UnityEngine.Debug.Log("[Crashlytics stand-in] Crash (not done)");
        }

        /// <summary>
        /// Crashlytics throws a test exception here, to be reported as non-fatal; this stub throws
        /// nothing and only logs.
        /// </summary>
        public static void ThrowNonFatal()
        {
            UnityEngine.Debug.Log("[Crashlytics stand-in] ThrowNonFatal (not done)");
        }
    }
}
