/*
 * Moves analytics events from a local SQLite queue to Kinesis Firehose one record at a time.
 * Enqueue writes events to the store on a pool thread, and the inherited loop calls Work every 60
 * ms. Work sends one stored row when the network is reachable and no send is in flight. InProgress
 * starts true and is cleared only after the Firehose wrapper is initialised, so nothing is sent
 * before Start(region, key, secret). A row is deleted only in the success callback, so a failed
 * send leaves it for a later round.
 */
using System;
using Amazon;
using Amazon.Runtime;
using Welnevan.Controller.Services.AwsService.Firehose.Policy;
using Welnevan.Controller.Services.AwsService.Firehose.SqlConnector;
using Welnevan.Controller.Services.MainThread;
using System.Threading;
using Welnevan.Controller.Services.DataStoreService;
using Amazon.KinesisFirehose;

namespace Welnevan.Controller.Services.AwsService.Firehose.Delivery
{
	public class DeliveryClient : AbstractBackgroundRunner, IDeliveryClient
    {
		public IEventConnector EventStore { get; set; }
		public IDeliveryPolicy DeliveryPolicy { get; set; }
		public bool InProgress { get; set; }

		private readonly object @lock = new object();
		private readonly IAwsFirehoseWrapper FirehoseWrapper;

		/// <summary>
		/// 60 is the sleep between Work calls, in milliseconds.
		/// </summary>
		public DeliveryClient(IAwsFirehoseWrapper firehoseWrapper, IThreadSafeQueue queue, string writablePath) : base(queue, 60)
        {
			this.FirehoseWrapper = firehoseWrapper;
			this.EventStore = new SqlLiteEventConnector(writablePath);
			this.DeliveryPolicy = new ConnectivityPolicy();
			this.InProgress = true;
			EventStore.CreateOrOpenDatabase();
		}

		/// <summary>
		/// Start AWS Firehose client.
		/// </summary>
		/// <param name="region">Region endpoint.</param>
		/// <param name="key">Key.</param>
		/// <param name="secret">Secret.</param>
		public void Start(RegionEndpoint region, string key, string secret)
		{
			ThreadPool.QueueUserWorkItem(state =>
			{
				FirehoseWrapper.Init(region, key, secret);
				SetInProgress(false);
            });
			// The background loop may start before Init finishes; Work simply returns while
			// InProgress is still true.
			Start();
		}

		// Insert event data to local database
		public void Enqueue(DataStoreEvent data)
		{
			ThreadPool.QueueUserWorkItem(state =>
			{
				EnqueueEvent(data);
			});
		}

		public override void Work()
		{
			// Testing and setting the flag under the lock allows at most one record in flight;
			// every exit path clears the flag, including the Firehose callbacks.
			lock (@lock)
			{
				if (InProgress)
				{
					return;
				}
				InProgress = true;
			}

			try
			{
			if (!DeliveryPolicy.IsAllowed())
            {
				SetInProgress(false);
				return;
            }

			SqlEvent sqlEvent = EventStore.Select();
			if (sqlEvent == null)
			{
				SetInProgress(false);
				return;
			}
			SubmitEvent(sqlEvent);
			}
			catch (Exception)
			{
				SetInProgress(false);
				// Rethrown after the flag is cleared, so the runner's loop sees the failure but
				// the next round can still send.
				throw;
			}
		}

		private void SubmitEvent(SqlEvent eventObject)
        {
			Action<string> successCallback = (recordId) =>
			{
        		// The row is removed by its GUID id only after Firehose accepts it, so a failed or
        		// interrupted send keeps the event for a retry.
        		EventStore.Delete(eventObject.Id);
				SetInProgress(false);
				Queue.ExecuteOnMainThread(() => { });
			};

			Action errorCallback = () =>
			{
				SetInProgress(false);
				Queue.ExecuteOnMainThread(() => { });
			};

			FirehoseWrapper.PutRecord(eventObject.Stream, eventObject.Content, successCallback, errorCallback);
		}

		private void EnqueueEvent(DataStoreEvent eventObject)
		{
			string stream = eventObject.Stream();
			string content = eventObject.Content();

			try
			{
				EventStore.Insert(stream, content);
				Queue.ExecuteOnMainThread(() => { });
			}
			catch (Exception)
			{
				Queue.ExecuteOnMainThread(() => { });
			}
		}

		private void SetInProgress(bool value) 
		{
			lock (@lock)
			{
				InProgress = value;
			}
		}		
	}
}
