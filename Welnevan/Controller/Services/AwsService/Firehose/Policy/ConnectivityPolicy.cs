/*
 * Allows delivery whenever the device reports any network reachability, through a carrier or a
 * local network.
 */
using Amazon.Util.Storage.Internal;
using UnityEngine;

namespace Welnevan.Controller.Services.AwsService.Firehose.Policy
{
	public class ConnectivityPolicy : IDeliveryPolicy
	{
		public bool IsAllowed() 
		{
			return NetworkInfo.Reachability != NetworkReachability.NotReachable;
		}
	}
}
