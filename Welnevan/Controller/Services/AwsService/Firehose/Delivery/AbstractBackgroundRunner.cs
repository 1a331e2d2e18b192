/*
 * Runs a subclass's Work repeatedly on one dedicated thread, sleeping BackgroundSubmissionWaitTime
 * milliseconds between calls until shouldStop is set. After each round it asks the main thread to
 * check whether the editor has left play mode, and if so it stops the loop.
 */
using Welnevan.Controller.Services.MainThread;
using System;
using System.Threading;
using UnityEngine;

namespace Welnevan.Controller.Services.AwsService.Firehose.Delivery
{
	public abstract class AbstractBackgroundRunner
	{
		protected readonly IThreadSafeQueue Queue;
		public readonly int BackgroundSubmissionWaitTime;

		/// <summary>
		/// Volatile so the worker thread sees a stop requested from the main thread on its next
		/// loop check.
		/// </summary>
		private volatile bool shouldStop = false;
		private Thread thread;

		protected AbstractBackgroundRunner(IThreadSafeQueue queue, int waitTime)
		{
			this.Queue = queue;
			this.BackgroundSubmissionWaitTime = waitTime;
		}

		public void Start()
		{
			ThreadPool.QueueUserWorkItem(state =>
			{
				// Only a missing or finished thread is replaced, and the old one is joined first,
				// so two loops never run at once.
				if (!IsAlive())
				{
					AbortIfExist();
					thread = new Thread(new ThreadStart(DoWork));
					thread.Start();
				}
			});
		}

		public void AbortBackgroundThread()
		{
			shouldStop = true;
			AbortIfExist();
		}

		private void DoWork()
		{
			Queue.ExecuteOnMainThread(() => { });
			while (!shouldStop)
			{
				try
				{
					// The inner catch keeps a failing Work from skipping the sleep, and the outer
					// one catches failures of the sleep itself, so exceptions from either do not
					// end the loop.
					try
					{
						Work();
					}
					catch (Exception)
					{
						Queue.ExecuteOnMainThread(() => { });
					}
					Thread.Sleep(BackgroundSubmissionWaitTime);
				}
				catch (Exception)
				{
					Queue.ExecuteOnMainThread(() => { });
				}
				StopThreadWhenEditorNotPlaying();
			}
		}

		public abstract void Work();

		private void AbortIfExist()
		{
			if (thread != null)
			{
				thread.Join();
				thread = null;
			}
		}

		private void StopThreadWhenEditorNotPlaying()
		{
			Queue.ExecuteOnMainThread(CheckAndAbortIfShould);
		}

		private void CheckAndAbortIfShould()
		{
			if (Application.isEditor && !Application.isPlaying)
			{
				AbortBackgroundThread();
			}
		}

		private bool IsAlive()
		{
			// Stopped, Aborted and AbortRequested all count as dead, so Start launches a new
			// thread in those states.
			return (thread != null && thread.ThreadState != ThreadState.Stopped && thread.ThreadState != ThreadState.Aborted && thread.ThreadState != ThreadState.AbortRequested);
		}
	}
}
