// Stand-in for the AWS Mobile SDK for Unity (Amazon.Util): its logging settings, kept and not used.
namespace Amazon.Util
{
    public class LoggingConfig
    {
        public LoggingOptions LogTo { get; set; }

        public bool LogMetrics { get; set; }

        public ResponseLoggingOption LogResponses { get; set; }

        public int LogResponsesSizeLimit { get; set; }

        public LogMetricsFormatOption LogMetricsFormat { get; set; }
    }
}
