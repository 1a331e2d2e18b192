// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoSync.SyncManager): datasets kept as local JSON files that synchronize at once.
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

        // The dataset's file is <AwsStandIn.DataPath>/cognito/<identity pool>/datasets/<name>.json.
        public Dataset OpenOrCreateDataset(string datasetName)
        {
            lock (datasets)
            {
                Dataset dataset;
                if (!datasets.TryGetValue(datasetName, out dataset))
                {
                    var folder = AwsStandIn.Folder("cognito", credentials.IdentityPoolId, "datasets");
                    dataset = new Dataset(datasetName, Path.Combine(folder, AwsStandIn.SafeName(datasetName) + ".json"));
                    datasets.Add(datasetName, dataset);
                }
                return dataset;
            }
        }

        // Forgets the identity and the logins. The dataset files stay: they are the service's copy, which a wipe
        // of the device's cache does not touch.
        public void WipeData()
        {
            AwsStandIn.Log("local data wiped");
            credentials.Clear();
            lock (datasets)
            {
                datasets.Clear();
            }
        }
    }
}
