namespace Welnevan.Logger
{
    /// <summary>
    /// The game's stand-in for UnityEngine.Debug (files take it with using Debug = Welnevan.Logger.Debug):
    /// messages at or above MinimumLevel go on to UnityEngine.Debug (Log, LogWarning, LogError).
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Static and writable: setting it changes the filtering of every later call.
        /// </summary>
        public static Level MinimumLevel = Level.Info;

        public static void Log(object message)
        {
            Log(Level.Info, message);
        }

        public static void LogWarning(object message)
        {
            Log(Level.Warning, message);
        }

        public static void LogError(object message)
        {
            Log(Level.Error, message);
        }

        public static void Log(Level level, object message)
        {
            // None sits above Error, so MinimumLevel = None silences everything. A message logged
            // at None itself is never shown.
            if (level < MinimumLevel || level == Level.None)
            {
                return;
            }
            switch (level)
            {
                case Level.Error:
                    UnityEngine.Debug.LogError(message);
                    break;
                case Level.Warning:
                    UnityEngine.Debug.LogWarning(message);
                    break;
                // Info and any other level go to plain Log.
                default:
                    UnityEngine.Debug.Log(message);
                    break;
            }
        }
    }
}
