// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoSync): the sync client's settings, kept and not used.
using Amazon.Runtime;

namespace Amazon.CognitoSync
{
    public class AmazonCognitoSyncConfig : ClientConfig
    {
    }
}
