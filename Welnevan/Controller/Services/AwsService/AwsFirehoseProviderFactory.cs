/*
 * Builds the Firehose provider that AwsFirehoseService forwards to. The factory returns the mobile
 * provider, which gives each event to a DeliveryClient created with the wrapper, the main-thread
 * queue and the local writable path. Init starts that client with region and credentials, and Send
 * enqueues events on it, so Init is expected to run before events are delivered.
 */
using Welnevan.Controller.Services.AwsService.Firehose;
using Welnevan.Controller.Services.AwsService.Firehose.Delivery;
using Welnevan.Controller.Services.AwsService.Firehose.SqlConnector;

namespace Welnevan.Controller.Services.AwsService {

  public static class AwsFirehoseProviderFactory {

    /// <summary>
    /// Always returns the mobile provider; the web provider is not chosen here.
    /// </summary>
    public static IAwsFirehoseProvider CreateProvider(ICarServices services, IAwsFirehoseWrapper wrapper) {
      return new MobileAwsFirehoseProvider(services, wrapper);
    }
  }

  public class MobileAwsFirehoseProvider : IAwsFirehoseProvider {

    private readonly IAwsFirehoseWrapper Wrapper;

    public IDeliveryClient DeliveryClient { get; set; }

    public MobileAwsFirehoseProvider(ICarServices services, IAwsFirehoseWrapper wrapper) {
      Wrapper = wrapper;
      DeliveryClient = new DeliveryClient(Wrapper, services.MainThreadService.Queue, services.LocalStorageService.Provider.WritablePath);
    }

    public void Init(Amazon.RegionEndpoint region, string key, string secret) {
      DeliveryClient.Start(region, key, secret);
    }

    public void Send(Welnevan.Controller.Services.DataStoreService.DataStoreEvent data) {
      DeliveryClient.Enqueue(data);
    }
  }

  /// <summary>
  /// Both methods accept their arguments and do nothing with them.
  /// </summary>
  public class WebAwsFirehoseProvider : IAwsFirehoseProvider {

    public void Init(Amazon.RegionEndpoint region, string key, string secret) {
    }

    public void Send(Welnevan.Controller.Services.DataStoreService.DataStoreEvent data) {
    }
  }
}
