/*
 * Init takes an AWS region, key and secret, and Send takes DataStoreEvent records.
 */
using Amazon;

using Welnevan.Controller.Services.DataStoreService;

namespace Welnevan.Controller.Services.AwsService
{
	public interface IAwsFirehoseProvider
	{
		void Init (RegionEndpoint region, string key, string secret);

		void Send (DataStoreEvent data);
	}
}
