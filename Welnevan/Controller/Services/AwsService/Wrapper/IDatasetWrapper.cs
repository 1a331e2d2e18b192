/*
 * Wraps a Cognito Sync dataset. Sync outcomes arrive as events with the SDK's argument types,
 * while OnSyncConflict is a Func whose subscriber returns a bool, and Resolve takes the chosen
 * records. Put and GetActiveRecords work on string key-value pairs.
 */
using System;
using System.Collections.Generic;

using Amazon.CognitoSync.SyncManager;
using Amazon.Runtime;

namespace Welnevan.Controller.Services.AwsService.Wrapper
{

	public interface IDatasetWrapper
	{
		event Action<object, SyncSuccessEventArgs> OnSyncSuccess;
		event Action<object, SyncFailureEventArgs> OnSyncFailure;
		event Func<List<SyncConflict>, bool> OnSyncConflict;

		void SynchronizeAsync (IDictionary<string, string> values, AsyncOptions asyncOptions);

		void Put (string key, string value);

		IDictionary<string, string> GetActiveRecords ();

		void Resolve (List<Record> resolvedRecords);
	}
}
