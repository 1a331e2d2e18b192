/*
 * Sends Firehose events only when credentials are configured. Init turns the service on only when
 * both the key and the secret parameters are non-empty, and then initializes the provider in the
 * US East 1 region. Until Init runs, or when either value is missing, Send drops every event.
 */
using Welnevan.Controller.Services.AwsService.Firehose;
using Welnevan.Controller.Services.Game.Controller;
using UnityEngine;

namespace Welnevan.Controller.Services.AwsService {
  public class AwsFirehoseService : IAwsFirehoseService, Initializable {

    private readonly ICarServices Services;

    public IAwsFirehoseProvider Provider { get; set; }

    /// <summary>
    /// Stays false until Init finds both credentials.
    /// </summary>
    private bool active;

    public AwsFirehoseService(ICarServices services, IAwsFirehoseWrapper wrapper) {
      Services = services;
      Provider = AwsFirehoseProviderFactory.CreateProvider(Services, wrapper);
    }

    public void Init() {
      active = !string.IsNullOrEmpty(Services.Parameters.awsFirehoseKey) && !string.IsNullOrEmpty(Services.Parameters.awsFirehoseSecret);
      if (active) {
        Provider.Init(Amazon.RegionEndpoint.USEast1, Services.Parameters.awsFirehoseKey, Services.Parameters.awsFirehoseSecret);
      }
    }

    public void Send(Welnevan.Controller.Services.DataStoreService.DataStoreEvent data) {
      if (active) {
        Provider.Send(data);
      }
    }
  }
}
