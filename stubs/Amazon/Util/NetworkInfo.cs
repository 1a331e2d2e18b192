// Stand-in for the AWS Mobile SDK for Unity (Amazon.Util.Storage.Internal): the network state; the local files are always reachable.
using UnityEngine;

namespace Amazon.Util.Storage.Internal
{
    public static class NetworkInfo
    {
        public static NetworkReachability Reachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
    }
}
