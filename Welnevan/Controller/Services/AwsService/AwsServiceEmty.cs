/*
 * No-op implementations of the AWS service, the game-state handler and the dataset wrapper.
 * AwsServiceEmpty.Init connects a GameStateHandlerEmpty to a DatasetWrapperEmpty, so
 * GameStateHandler is not null. IsInitialized still stays false, IdentityId stays null, and this
 * class raises neither event. Every handler and wrapper method returns without effect. GetValues
 * never calls its callback and GetActiveRecords returns null, so a caller waiting on either gets
 * nothing.
 */
using Welnevan.Controller.Services.AwsService.Cognito;
using Welnevan.Controller.Services.AwsService.Wrapper;
using Welnevan.Controller.Services.Game.Controller;
using System;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.AwsService {
  public class AwsServiceEmpty : IAwsService, Initializable {

    public event Action OnInitialized;

    public event Action OnFacebookLogedIn;

    public IDatasetHandler GameStateHandler { get; private set; }

    public bool IsInitialized { get; private set; }
    public string IdentityId { get; private set; }

    public void AddFacebookToken() {
    }

    public void Init() {
      GameStateHandler = new GameStateHandlerEmpty();
      GameStateHandler.SetDataset(new DatasetWrapperEmpty());
    }

  }

  public class GameStateHandlerEmpty : IDatasetHandler {
    /// <summary>
    /// Returns a fixed name; nothing is opened under it.
    /// </summary>
    public string Name { get { return "GameState"; } }

    public event Action OnSyncSuccess;

    public event Action<string> OnSyncFail;

    public void SetDataset(IDatasetWrapper dataset) {

    }

    public void Synchronize(IDictionary<string, string> values) {

    }

    public void Put(string key, string value) {

    }

    public void GetValues(Action<IDictionary<string, string>> callback) {

    }
  }

  public class DatasetWrapperEmpty : IDatasetWrapper {
    public event Action<object, Amazon.CognitoSync.SyncManager.SyncSuccessEventArgs> OnSyncSuccess;
    public event Action<object, Amazon.CognitoSync.SyncManager.SyncFailureEventArgs> OnSyncFailure;
    public event Func<System.Collections.Generic.List<Amazon.CognitoSync.SyncManager.SyncConflict>, bool> OnSyncConflict;

    public void Put(string key, string value) {
    }

    public void SynchronizeAsync(IDictionary<string, string> values, Amazon.Runtime.AsyncOptions asyncOptions) {
    }

    public void Resolve(List<Amazon.CognitoSync.SyncManager.Record> resolvedRecords) {
    }

    public IDictionary<string, string> GetActiveRecords() {
      return null;
    }
  }
}
