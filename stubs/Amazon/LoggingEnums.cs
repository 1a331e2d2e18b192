// Stand-in for the AWS Mobile SDK for Unity (Amazon): its logging options.
using System;

namespace Amazon
{
    [Flags]
    public enum LoggingOptions
    {
        None = 0,
        UnityLogger = 1,
        Console = 2
    }

    public enum ResponseLoggingOption
    {
        Never,
        OnError,
        Always
    }

    public enum LogMetricsFormatOption
    {
        Standard,
        JSON
    }
}
