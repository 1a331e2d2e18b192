// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoSync.SyncManager): datasets kept as JSON files, the device's copy
// and the service's copy of the identity, that synchronize at once.
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.CognitoIdentity;

namespace Amazon.CognitoSync.SyncManager
{
    public class CognitoSyncManager
    {
        private readonly CognitoAWSCredentials credentials;
        private readonly Dictionary<string, Dataset> datasets = new Dictionary<string, Dataset>();

        public CognitoSyncManager(CognitoAWSCredentials cognitoCredentials, AmazonCognitoSyncConfig config)
        {
            credentials = cognitoCredentials;
        }

        // The device's copy is <AwsStandIn.DeviceFolder()>/cognito/<identity pool>/datasets/<name>.json, the service's
        // <AwsStandIn.DataPath>/cognito/<identity pool>/<identity>/datasets/<name>.json.
        public Dataset OpenOrCreateDataset(string datasetName)
        {
            lock (datasets)
            {
                Dataset dataset;
                if (!datasets.TryGetValue(datasetName, out dataset))
                {
                    var file = AwsStandIn.SafeName(datasetName) + ".json";
                    var folder = AwsStandIn.DeviceFolder("cognito", credentials.IdentityPoolId, "datasets");
                    dataset = new Dataset(datasetName, Path.Combine(folder, file),
                        () => Path.Combine(AwsStandIn.Folder("cognito", credentials.IdentityPoolId, credentials.GetIdentityId(), "datasets"), file));
                    datasets.Add(datasetName, dataset);
                }
                return dataset;
            }
        }

        // Forgets the identity and the logins, and the device's copy of the datasets; the service's copy stays.
        public void WipeData()
        {
            AwsStandIn.Log("local data wiped");
            credentials.Clear();
            lock (datasets)
            {
                datasets.Clear();
                Directory.Delete(AwsStandIn.DeviceFolder("cognito", credentials.IdentityPoolId, "datasets"), true);
            }
        }
    }
}
