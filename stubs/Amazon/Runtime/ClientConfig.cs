// Stand-in for the AWS Mobile SDK for Unity (Amazon.Runtime): a client's settings, kept and not used.
namespace Amazon.Runtime
{
    public abstract class ClientConfig
    {
        public RegionEndpoint RegionEndpoint { get; set; }

        public bool LogResponse { get; set; }
    }
}
