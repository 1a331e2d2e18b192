// Stand-in for the AWS Mobile SDK for Unity (Amazon): its global settings, kept and not used.
using Amazon.Util;

namespace Amazon
{
    public static class AWSConfigs
    {
        private static readonly LoggingConfig loggingConfig = new LoggingConfig();

        public enum HttpClientOption
        {
            UnityWWW,
            UnityWebRequest
        }

        /// <summary>
        /// This stub only stores the value. The real SDK chooses its web client by it.
        /// </summary>
        public static HttpClientOption HttpClient { get; set; }

        public static LoggingConfig LoggingConfig
        {
            get { return loggingConfig; }
        }
    }
}
