// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoSync.SyncManager): one key and value of a dataset.
namespace Amazon.CognitoSync.SyncManager
{
    public class Record
    {
        public Record(string key, string value, long syncCount, bool isModified)
        {
            Key = key;
            Value = value;
            SyncCount = syncCount;
            IsModified = isModified;
        }

        public string Key { get; private set; }

        // Null for a removed record.
        public string Value { get; private set; }

        public long SyncCount { get; private set; }

        public bool IsModified { get; private set; }
    }
}
