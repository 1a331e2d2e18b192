/*
 * Wraps AWS Firehose: Init takes a region and credentials, and PutRecord sends content to a named
 * stream with success and error callbacks.
 */
using System;

using Amazon;

namespace Welnevan.Controller.Services.AwsService.Firehose
{
	public interface IAwsFirehoseWrapper
	{
		void Init (RegionEndpoint regionEndpoint, string accessKey, string secretKey);

		void PutRecord (string stream, string content, Action<string> onSuccess, Action onError);
	}
}
