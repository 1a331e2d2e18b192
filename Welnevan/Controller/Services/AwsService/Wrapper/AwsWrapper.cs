/*
 * Unity component that wraps Cognito credentials and Cognito Sync. Calls must come in order. Init
 * stores the region and the pool id and attaches the SDK to this GameObject.
 * CreateConfigsAndManager then builds the credentials and the sync manager. Only after that can
 * AddLoginIfNotExists and OpenOrCreateDataset run, since they use those objects. IdentityId is
 * updated from two places: the credentials' identity-changed event and the cached id read after a
 * login is added.
 */
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync;
using Amazon.CognitoSync.SyncManager;
using Amazon.Runtime;
using Amazon.Util;
using UnityEngine;
using Welnevan.Controller.Services.AwsService.Cognito;

namespace Welnevan.Controller.Services.AwsService.Wrapper {
  public class AwsWrapper : MonoBehaviour, IAwsWrapper {

    private CognitoAWSCredentials Credentials;
    private AmazonCognitoSyncConfig ClientConfig;
    private CognitoSyncManager SyncManager;

    private RegionEndpoint regionEndpoint;
    private string identityPoolId;

    public string IdentityId { get; private set; }

    public void Init(RegionEndpoint regionEndpoint, string identityPoolId) {
      this.regionEndpoint = regionEndpoint;
      this.identityPoolId = identityPoolId;
      Amazon.UnityInitializer.AttachToGameObject(gameObject);
      // Sets the global SDK HTTP client to UnityWebRequest for every client in the app.
      Amazon.AWSConfigs.HttpClient = Amazon.AWSConfigs.HttpClientOption.UnityWebRequest;
    }

    public void AddLoginIfNotExists(string provider, string accessToken) {
      // A provider that is already present is left as it is, so a newer token for it is not
      // applied.
      if (!Credentials.ContainsProvider(provider)) {
        Credentials.AddLogin(provider, accessToken);
        IdentityId = Credentials.GetCachedIdentityId();
      }
    }

    public void OpenOrCreateDataset(IDatasetHandler handler) {
      Dataset dataset = SyncManager.OpenOrCreateDataset(handler.Name);
      handler.SetDataset(new DatasetWrapper(dataset));
    }

    /// <summary>
    /// Does nothing if it is called before CreateConfigsAndManager.
    /// </summary>
    public void Wipe() {
      if (SyncManager != null) {
        SyncManager.WipeData();
      }
    }

    public void CreateConfigsAndManager() {
      Credentials = new CognitoAWSCredentials(identityPoolId, regionEndpoint);
      Credentials.IdentityChangedEvent += OnIdentityChanged;
      ClientConfig = new AmazonCognitoSyncConfig { RegionEndpoint = regionEndpoint, LogResponse = true };
      SyncManager = new CognitoSyncManager(Credentials, ClientConfig);
      SetupLogging();
    }

    private void OnIdentityChanged(object sender, CognitoAWSCredentials.IdentityChangedArgs e) {
      IdentityId = e.NewIdentityId;
    }

    /// <summary>
    /// Changes the global SDK logging settings. Logs go to the Unity logger and the console,
    /// metrics are written as JSON, and responses are logged only on errors, with a size limit of
    /// 4096.
    /// </summary>
    private void SetupLogging() {
      LoggingConfig logConfig = AWSConfigs.LoggingConfig;
      logConfig.LogTo = LoggingOptions.UnityLogger | LoggingOptions.Console;
      logConfig.LogMetrics = true;
      logConfig.LogResponses = ResponseLoggingOption.OnError;
      logConfig.LogResponsesSizeLimit = 4096;
      logConfig.LogMetricsFormat = LogMetricsFormatOption.JSON;
    }
  }
}
