// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoSync.SyncManager): a dataset kept in a local JSON file that synchronizes at once.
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
        private readonly SortedDictionary<string, Record> records = new SortedDictionary<string, Record>(StringComparer.Ordinal);

        internal Dataset(string name, string file)
        {
            Name = name;
            this.file = file;
            Load();
        }

        public delegate bool SyncConflictDelegate(Dataset dataset, List<SyncConflict> conflicts);

        public delegate bool DatasetMergedDelegate(Dataset dataset, List<string> datasetNames);

        public delegate bool DatasetDeletedDelegate(Dataset dataset);

        public event EventHandler<SyncSuccessEventArgs> OnSyncSuccess;

        public event EventHandler<SyncFailureEventArgs> OnSyncFailure;

        // Never called here: the file has one writer, so there are no conflicts, merges or deletions on the service.
        public SyncConflictDelegate OnSyncConflict;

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

        // Synchronizes at once, on the caller's thread: the changed records get a new sync count and OnSyncSuccess is raised.
        public void SynchronizeAsync(AsyncOptions options = null)
        {
            var updated = new List<Record>();
            try
            {
                lock (@lock)
                {
                    foreach (var record in new List<Record>(records.Values))
                    {
                        if (!record.IsModified)
                        {
                            continue;
                        }
                        var synced = new Record(record.Key, record.Value, record.SyncCount + 1, false);
                        updated.Add(synced);
                        if (synced.Value == null)
                        {
                            records.Remove(synced.Key);
                        }
                        else
                        {
                            records[synced.Key] = synced;
                        }
                    }
                    Save();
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
                Save();
            }
            catch (IOException e)
            {
                AwsStandIn.Log("dataset " + Name + " not saved: " + e.Message);
            }
        }

        private void PutLocked(string key, string value)
        {
            Record old;
            var syncCount = records.TryGetValue(key, out old) ? old.SyncCount : 0;
            records[key] = new Record(key, value, syncCount, true);
        }

        private void Load()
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

        private void Save()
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
