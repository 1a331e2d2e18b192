/*
 * Adapts a Cognito Sync Dataset to IDatasetWrapper. The constructor subscribes to the dataset's
 * sync success, failure, conflict and merge events, and re-raises the first three through its own
 * events, so callers subscribe here instead of on the SDK type. SynchronizeAsync writes all the
 * given values locally before it starts the sync, so they are part of that sync.
 */
using System;
using Amazon.CognitoSync.SyncManager;
using Amazon.Runtime;
using Amazon.CognitoSync;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.AwsService.Wrapper {

  public class DatasetWrapper : IDatasetWrapper {

    private readonly Dataset Dataset;

    public event Action<object, SyncSuccessEventArgs> OnSyncSuccess;

    public event Action<object, SyncFailureEventArgs> OnSyncFailure;

    public event Func<List<SyncConflict>, bool> OnSyncConflict;

    public DatasetWrapper(Dataset dataset) {
      Dataset = dataset;
      Dataset.OnSyncSuccess += HandleSyncSuccess;
      Dataset.OnSyncFailure += HandleSyncFailure;
      Dataset.OnSyncConflict += HandleSyncConflict;
      Dataset.OnDatasetMerged += HandleDatasetMerge;
    }

    public void Put(string key, string value) {
      Dataset.Put(key, value);
    }

    public void SynchronizeAsync(IDictionary<string, string> values, AsyncOptions asyncOptions) {
      Dataset.PutAll(values);
      Dataset.SynchronizeAsync(asyncOptions);
    }

    public void Resolve(List<Record> resolvedRecords) {
      Dataset.Resolve(resolvedRecords);
    }

    public IDictionary<string, string> GetActiveRecords() {
      return Dataset.ActiveRecords;
    }

    /// <summary>
    /// Always accepts merges by returning true.
    /// </summary>
    private bool HandleDatasetMerge(Dataset dataset, List<string> datasetNames) {
      return true;
    }

    private void HandleSyncSuccess(object sender, SyncSuccessEventArgs e) {
      OnSyncSuccess(sender, e);
    }

    private void HandleSyncFailure(object sender, SyncFailureEventArgs e) {
      OnSyncFailure(sender, e);
    }

    private bool HandleSyncConflict(Dataset dataset, List<SyncConflict> conflicts) {
      // The subscriber's return value is what the dataset receives.
      return OnSyncConflict(conflicts);
    }
  }
}
