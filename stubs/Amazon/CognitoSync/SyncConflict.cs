// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoSync.SyncManager): a record changed both here and on the service.
namespace Amazon.CognitoSync.SyncManager
{
    public class SyncConflict
    {
        public SyncConflict(Record remoteRecord, Record localRecord)
        {
            RemoteRecord = remoteRecord;
            LocalRecord = localRecord;
        }

        public string Key
        {
            get { return RemoteRecord.Key; }
        }

        public Record RemoteRecord { get; private set; }

        public Record LocalRecord { get; private set; }

        public Record ResolveWithRemoteRecord()
        {
            return new Record(Key, RemoteRecord.Value, RemoteRecord.SyncCount, false);
        }

        public Record ResolveWithLocalRecord()
        {
            return new Record(Key, LocalRecord.Value, RemoteRecord.SyncCount, true);
        }
    }
}
