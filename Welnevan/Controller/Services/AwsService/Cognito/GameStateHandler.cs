/*
 * Links the game to one Cognito Sync dataset. Synchronize and GetValues run on thread-pool threads
 * and share one lock, so they never touch the dataset at the same time, and their results come
 * back to the main thread through the queue. SetDataset must be called first, since both methods
 * and the conflict handler use Dataset. The success and failure handlers post their events to the
 * main thread, while conflicts are settled inline key by key before Resolve is called.
 */
using System;
using System.Threading;
using Welnevan.Controller.Services.MainThread;
using System.Collections.Generic;
using Welnevan.Controller.Services.AwsService.Wrapper;
using Amazon.CognitoSync.SyncManager;
using Amazon.Runtime;
using Welnevan.Model;

namespace Welnevan.Controller.Services.AwsService.Cognito
{
	public class GameStateHandler : IDatasetHandler
	{
		private readonly AsyncOptions AsyncOptions;
		private readonly IThreadSafeQueue Queue;
		private IDatasetWrapper Dataset;

		public string Name { get { return "GameState"; } }
        public event Action OnSyncSuccess;
        public event Action<string> OnSyncFail;
        public readonly object @lock = new object();
        public GameStateHandler(IThreadSafeQueue queue)
		{
			Queue = queue;
			// With main-thread execution off, dataset callbacks run on whatever thread the SDK
			// uses, which is why the handlers below post to Queue.
			AsyncOptions = new AsyncOptions
			{
				ExecuteCallbackOnMainThread = false
			};

		}

		public void SetDataset(IDatasetWrapper dataset)
		{
			Dataset = dataset;
			Dataset.OnSyncSuccess += HandleSyncSuccess;
			Dataset.OnSyncFailure += HandleSyncFailure;
			Dataset.OnSyncConflict += HandleSyncConflict;
		}

		public void Synchronize(IDictionary<string, string> values)
		{
			ThreadPool.QueueUserWorkItem(state =>
			{
				lock (@lock)
				{
					Dataset.SynchronizeAsync(values, AsyncOptions);
				}
			});
		}

		public void GetValues(Action<IDictionary<string, string>> callback)
		{
			ThreadPool.QueueUserWorkItem(state =>
			{
				lock (@lock)
				{
					// The active records are copied into a new dictionary under the lock, so the
					// callback on the main thread gets a snapshot that later syncs do not change.
					IDictionary<string, String> dict = new Dictionary<string, string>(Dataset.GetActiveRecords());
					Queue.ExecuteOnMainThread(() =>
					{
						callback(dict);
					});
				}
			});
		}

		/// <summary>
		/// Each conflict adds exactly one resolved record, so the list passed to Resolve matches
		/// the conflicts one for one.
		/// </summary>
		public bool HandleSyncConflict(List<SyncConflict> conflicts)
		{
			List<Record> resolvedRecords = new List<Record>();
			foreach (SyncConflict conflictRecord in conflicts)
			{
				ResolveConflict(resolvedRecords, conflictRecord);
			}
			Dataset.Resolve(resolvedRecords);

			return true;
		}

		public void HandleSyncSuccess(object sender, SyncSuccessEventArgs e)
		{
			if (OnSyncSuccess != null)
			{
				Queue.ExecuteOnMainThread(OnSyncSuccess);
			}
		}

		public void HandleSyncFailure(object sender, SyncFailureEventArgs e)
		{
			if (OnSyncFail != null)
			{
				// The message is taken on the callback thread; a missing event or exception yields
				// an empty string.
				string message = e != null && e.Exception != null ? e.Exception.Message : "";
				Queue.ExecuteOnMainThread(() =>
				{
					OnSyncFail(message);
				});
			}
		}

		private void ResolveConflict(List<Record> resolvedRecords, SyncConflict conflictRecord)
		{
			if (conflictRecord.Key == AwsDatasetKeys.scores)
			{
				resolvedRecords.Add(ResolveScoresConflict(conflictRecord));
			}
			else if (conflictRecord.Key == AwsDatasetKeys.androidIdentifier)
			{
				resolvedRecords.Add(conflictRecord.ResolveWithRemoteRecord());
			}
			else if (conflictRecord.Key == AwsDatasetKeys.testId)
			{
				// A local testId of "-1" is kept; any other local value yields to the remote one.
				resolvedRecords.Add(conflictRecord.LocalRecord.Value == "-1" ? conflictRecord.ResolveWithLocalRecord() : conflictRecord.ResolveWithRemoteRecord());
			}
			else if (conflictRecord.Key == AwsDatasetKeys.name)
			{
				// An empty or null local name takes the remote value; otherwise the local name
				// wins.
				resolvedRecords.Add(string.IsNullOrEmpty(conflictRecord.LocalRecord.Value) ? conflictRecord.ResolveWithRemoteRecord() : conflictRecord.ResolveWithLocalRecord());
			}
			else
			{
				// Other keys keep the side with the higher SyncCount; on a tie the remote record
				// wins.
				resolvedRecords.Add(conflictRecord.LocalRecord.SyncCount > conflictRecord.RemoteRecord.SyncCount
					? conflictRecord.ResolveWithLocalRecord()
					: conflictRecord.ResolveWithRemoteRecord());
			}
		}

		/// <summary>
		/// Scores are compared by comma count, so the value with more entries wins: local "5,7,9"
		/// (2 commas) beats remote "5,7" (1 comma), and equal counts keep the remote value.
		/// </summary>
		private Record ResolveScoresConflict(SyncConflict conflictRecord)
		{
			int charCountLocal = GetCharCount(conflictRecord.LocalRecord.Value);
			int charCountRemote = GetCharCount(conflictRecord.RemoteRecord.Value);
			if (charCountLocal <= charCountRemote)
			{
				return conflictRecord.ResolveWithRemoteRecord();
			}
			return conflictRecord.ResolveWithLocalRecord();
		}

		private int GetCharCount(string source)
		{
			int charCounter = 0;
			foreach (char character in source)
			{
				if (character == ',')
				{
					charCounter++;
				}
			}

			return charCounter;
		}
	}
}
