/*
 * Sets up the Cognito identity and the game-state dataset. Init configures the wrapper on the
 * calling thread, then creates the credentials, the sync manager and the GameStateHandler on a
 * thread-pool thread. Last, it sends OnComplete back to the main thread, which sets IsInitialized
 * and raises OnInitialized. Callers should wait for that event before using GameStateHandler,
 * which stays null until the background work assigns it.
 */
using System;
using System.Threading;
using Amazon;
using Welnevan.Controller.Services.AwsService.Cognito;
using Welnevan.Controller.Services.AwsService.Wrapper;
using Welnevan.Controller.Services.Game.Controller;
using UnityEngine;

namespace Welnevan.Controller.Services.AwsService {
  public class AwsService : IAwsService, Initializable {

    public const string facebookProvider = "graph.facebook.com";
    public const string awsGoName = "Aws";

    public bool IsInitialized { get; private set; }

    private readonly ICarServices Services;

    public IAwsWrapper Wrapper { get; set; }

    public IDatasetHandler GameStateHandler { get; set; }

    public string IdentityId { get { return Wrapper.IdentityId; } }

    public event Action OnInitialized;

    public event Action OnFacebookLogedIn;

    public AwsService(ICarServices services) {
      Services = services;
      // The wrapper is a component, so it needs its own GameObject, named by awsGoName.
      Wrapper = new GameObject(awsGoName).AddComponent<AwsWrapper>();
    }

    public void Init() {
      Wrapper.Init(RegionEndpoint.USEast1, Services.Parameters.awsIdentityPoolId);
      ThreadPool.QueueUserWorkItem(state => {
        Wrapper.CreateConfigsAndManager();
        GameStateHandler = new GameStateHandler(Services.MainThreadService.Queue);
        Wrapper.OpenOrCreateDataset(GameStateHandler);
        Services.MainThreadService.Queue.ExecuteOnMainThread(OnComplete);
      });
    }

    public void AddFacebookToken() {
      Wrapper.AddLoginIfNotExists(facebookProvider, Services.FacebookService.AccessToken);
      // Subscribers are told only once an identity id is known after the login is added.
      if (OnFacebookLogedIn != null && !string.IsNullOrEmpty(Wrapper.IdentityId)) { OnFacebookLogedIn(); }
    }

    private void OnComplete() {
      IsInitialized = true;
      if (OnInitialized != null) { OnInitialized(); }
    }
  }
}
