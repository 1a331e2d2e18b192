namespace Welnevan.Logger
{
    /// <summary>
    /// The weight of a log message, lowest first; Debug.MinimumLevel drops the ones below it.
    /// </summary>
    public enum Level
    {
        Info,
        Warning,
        Error,
        /// <summary>
        /// Not a message weight: as MinimumLevel it turns all logging off.
        /// </summary>
        None
    }
}
