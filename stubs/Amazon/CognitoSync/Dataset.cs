// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoSync.SyncManager): a dataset, the device's copy in a JSON file that
// synchronizes at once with the service's copy of the identity, another such file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Amazon.Runtime;

namespace Amazon.CognitoSync.SyncManager
{
    public class Dataset
    {
        private readonly object @lock = new object();
        private readonly string file;
        private readonly Func<string> serviceFile;
        private readonly SortedDictionary<string, Record> records = new SortedDictionary<string, Record>(StringComparer.Ordinal);

        internal Dataset(string name, string file, Func<string> serviceFile)
        {
            Name = name;
            this.file = file;
            this.serviceFile = serviceFile;
            Load(file, records);
        }

        public delegate bool SyncConflictDelegate(Dataset dataset, List<SyncConflict> conflicts);

        public delegate bool DatasetMergedDelegate(Dataset dataset, List<string> datasetNames);

        public delegate bool DatasetDeletedDelegate(Dataset dataset);

        public event EventHandler<SyncSuccessEventArgs> OnSyncSuccess;

        public event EventHandler<SyncFailureEventArgs> OnSyncFailure;

        // Records changed both here and on the service since the last synchronization; its handler resolves them.
        public SyncConflictDelegate OnSyncConflict;

        // Never called here: no merges or deletions on the service.
        public DatasetMergedDelegate OnDatasetMerged;

        public DatasetDeletedDelegate OnDatasetDeleted;

        public string Name { get; private set; }

        // The keys and values that are not removed.
        public IDictionary<string, string> ActiveRecords
        {
            get { return GetAll(); }
        }

        public string Get(string key)
        {
            lock (@lock)
            {
                Record record;
                return records.TryGetValue(key, out record) ? record.Value : null;
            }
        }

        public IDictionary<string, string> GetAll()
        {
            var all = new Dictionary<string, string>();
            lock (@lock)
            {
                foreach (var record in records.Values)
                {
                    if (record.Value != null)
                    {
                        all.Add(record.Key, record.Value);
                    }
                }
            }
            return all;
        }

        public void Put(string key, string value)
        {
            lock (@lock)
            {
                PutLocked(key, value);
                SaveLocal();
            }
        }

        public void PutAll(IDictionary<string, string> values)
        {
            lock (@lock)
            {
                foreach (var pair in values)
                {
                    PutLocked(pair.Key, pair.Value);
                }
                SaveLocal();
            }
        }

        public void Remove(string key)
        {
            lock (@lock)
            {
                PutLocked(key, null);
                SaveLocal();
            }
        }

        public void Resolve(List<Record> remoteRecords)
        {
            lock (@lock)
            {
                foreach (var record in remoteRecords)
                {
                    records[record.Key] = record;
                }
                SaveLocal();
            }
        }

        // Synchronizes at once, on the caller's thread: the records the service changed come here (OnSyncConflict is
        // raised for those changed here too), the records changed here get a new sync count on both sides, and
        // OnSyncSuccess is raised with the records that came.
        public void SynchronizeAsync(AsyncOptions options = null)
        {
            var updated = new List<Record>();
            try
            {
                lock (@lock)
                {
                    var remoteFile = serviceFile();
                    var remote = new SortedDictionary<string, Record>(StringComparer.Ordinal);
                    Load(remoteFile, remote);
                    var conflicts = Pull(remote, updated);
                    var handler = OnSyncConflict;
                    if (conflicts.Count > 0 && (handler == null || !handler(this, conflicts) || Pull(remote, updated).Count > 0))
                    {
                        throw new InvalidOperationException(conflicts.Count + " conflicts not resolved");
                    }
                    foreach (var record in new List<Record>(records.Values))
                    {
                        if (record.IsModified)
                        {
                            records[record.Key] = remote[record.Key] = new Record(record.Key, record.Value, record.SyncCount + 1, false);
                        }
                    }
                    Save(remoteFile, remote);
                    Save(file, records);
                }
            }
            catch (Exception e)
            {
                AwsStandIn.Log("dataset " + Name + " failed to synchronize: " + e.Message);
                var failure = OnSyncFailure;
                if (failure != null)
                {
                    failure(this, new SyncFailureEventArgs(e));
                }
                return;
            }
            AwsStandIn.Log("dataset " + Name + " synchronized, " + updated.Count + " records updated");
            var success = OnSyncSuccess;
            if (success != null)
            {
                success(this, new SyncSuccessEventArgs(updated));
            }
        }

        // A local change is kept in memory even when its file cannot be written (e.g. the app's data folder is
        // gone while a background task still runs); the next save or synchronization writes it or fails.
        private void SaveLocal()
        {
            try
            {
                Save(file, records);
            }
            catch (IOException e)
            {
                AwsStandIn.Log("dataset " + Name + " not saved: " + e.Message);
            }
        }

        // The service's records that changed since this copy had them; those changed here too, to other values, are conflicts.
        private List<SyncConflict> Pull(SortedDictionary<string, Record> remote, List<Record> updated)
        {
            var conflicts = new List<SyncConflict>();
            foreach (var record in remote.Values)
            {
                Record local;
                if (records.TryGetValue(record.Key, out local) && local.SyncCount == record.SyncCount)
                {
                    continue;
                }
                if (local != null && local.IsModified && local.Value != record.Value)
                {
                    conflicts.Add(new SyncConflict(record, local));
                }
                else
                {
                    records[record.Key] = record;
                    updated.Add(record);
                }
            }
            return conflicts;
        }

        private void PutLocked(string key, string value)
        {
            Record old;
            var syncCount = records.TryGetValue(key, out old) ? old.SyncCount : 0;
            records[key] = new Record(key, value, syncCount, true);
        }

        private static void Load(string file, SortedDictionary<string, Record> records)
        {
            List<StoredRecord> stored;
            try
            {
                if (!File.Exists(file))
                {
                    return;
                }
                stored = JsonSerializer.Deserialize<List<StoredRecord>>(File.ReadAllText(file));
            }
            catch (IOException e)
            {
                // The device's storage failed (its folder went away): the dataset starts empty.
                AwsStandIn.Log("dataset not read: " + e.Message);
                return;
            }
            if (stored == null)
            {
                return;
            }
            foreach (var s in stored)
            {
                records[s.Key] = new Record(s.Key, s.Value, s.SyncCount, s.Modified);
            }
        }

        private static void Save(string file, SortedDictionary<string, Record> records)
        {
            var stored = new List<StoredRecord>();
            foreach (var record in records.Values)
            {
                stored.Add(new StoredRecord { Key = record.Key, Value = record.Value, SyncCount = record.SyncCount, Modified = record.IsModified });
            }
            var temp = file + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(stored, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, file, true);
        }

        private class StoredRecord
        {
            public string Key { get; set; }

            public string Value { get; set; }

            public long SyncCount { get; set; }

            public bool Modified { get; set; }
        }
    }
}
