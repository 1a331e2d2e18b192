// Stand-in for the AWS Mobile SDK for Unity (Amazon): a region, which here only names the local files' owner.
using System.Collections.Generic;

namespace Amazon
{
    /// <summary>
    /// RegionEndpoint's ToString gives only the system name in this stub, where the AWS SDK's
    /// ToString also gives the region's display name.
    /// </summary>
    public class RegionEndpoint
    {
        private static readonly Dictionary<string, RegionEndpoint> regions = new Dictionary<string, RegionEndpoint>();

        public static readonly RegionEndpoint USEast1 = GetBySystemName("us-east-1");

        private RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }

        public string SystemName { get; private set; }

        public static RegionEndpoint GetBySystemName(string systemName)
        {
            lock (regions)
            {
                RegionEndpoint region;
                if (!regions.TryGetValue(systemName, out region))
                {
                    region = new RegionEndpoint(systemName);
                    regions.Add(systemName, region);
                }
                return region;
            }
        }

        public override string ToString()
        {
            return SystemName;
        }
    }
}
