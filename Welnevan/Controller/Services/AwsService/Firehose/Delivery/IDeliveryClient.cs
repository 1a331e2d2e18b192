/*
 * Queues DataStoreEvent records for delivery; Start takes an AWS region, key and secret.
 */
using Amazon;

using Welnevan.Controller.Services.DataStoreService;

namespace Welnevan.Controller.Services.AwsService.Firehose.Delivery
{
	public interface IDeliveryClient
	{
		void Enqueue (DataStoreEvent data);
		void Start (RegionEndpoint region, string key, string secret);
	}
}
