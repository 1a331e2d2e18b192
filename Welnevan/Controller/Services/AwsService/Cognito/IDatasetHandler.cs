/*
 * Represents a named sync dataset. It is bound to an IDatasetWrapper, pushes a string map with
 * Synchronize, reads values back through a callback, and reports sync success or failure through
 * events.
 */
using System;
using System.Collections.Generic;

using Welnevan.Controller.Services.AwsService.Wrapper;

namespace Welnevan.Controller.Services.AwsService.Cognito
{
	public interface IDatasetHandler
	{
		string Name { get; }

		event Action OnSyncSuccess;
		event Action<string> OnSyncFail;

		void SetDataset (IDatasetWrapper dataset);

		void Synchronize (IDictionary<string, string> values);

		void GetValues (Action<IDictionary<string, string>> callback);
	}
}
