/*
 * Runs a queue of promises one at a time. Each promise starts only after the previous one raises
 * OnDone or OnBroke. Than and Always enqueue entries tagged with how a failure is handled, and
 * Execute starts the chain. When the queue empties, the state becomes FINISHED and onFinished
 * runs. A failed Always entry instead sets CORUPTED and calls onCorupted. An optional measure
 * service is started and finished around each promise, keyed by the promise's type name.
 */
using System.Collections;
using System.Collections.Generic;
using Welnevan.Controller.Services.MeasureService;
using UnityEngine;

namespace Welnevan.Controller.Utils.Executor {
    public class Executor : IExecutor {
        private enum ExecutorState {
            READY,
            PROGRESS,
            CORUPTED,
            FINISHED,
        }
        
        private enum PromiseState {
            ALWAYS,
            THAN,
        }
        
        /// <summary>
        /// The entry currently running stays at the front of the queue. It is removed only on
        /// success or when a failure skips it.
        /// </summary>
        private readonly Queue<KeyValuePair<PromiseState, IPromise>> Queue = new Queue<KeyValuePair<PromiseState, IPromise>>();
        private readonly IMeasureService Service;
        private System.Action onFinished;
        private System.Action onCorupted;
        
        private ExecutorState state;

        public Executor () {}

        public Executor (IMeasureService service) {
            this.Service = service;
        }

        public bool Finished => state == ExecutorState.FINISHED;
        public bool Corupted => state == ExecutorState.CORUPTED;
        
        public IExecutor Than(IPromise promise) {
            Queue.Enqueue(new KeyValuePair<PromiseState, IPromise>(PromiseState.THAN, promise));
            return this;
        }

        public IExecutor Always(IPromise promise) {
            Queue.Enqueue(new KeyValuePair<PromiseState, IPromise>(PromiseState.ALWAYS, promise));
            return this;
        }

        public IExecutor OnFinished(System.Action action) {
            this.onFinished = action;
            return this;
        }

        public IExecutor OnCorupted(System.Action action) {
            this.onCorupted = action;
            return this;
        }

        /// <summary>
        /// At least one promise must be queued before calling this, because ExecuteNext peeks the
        /// queue and Queue.Peek throws on an empty queue.
        /// </summary>
        public void Execute() {
            state = ExecutorState.PROGRESS;
            ExecuteNext();
        }

        private void ExecuteNext() {
            var pair = Queue.Peek();
            // Handlers are attached just before Execute, so a promise that completes synchronously
            // still reaches OnSuccess or OnFail.
            pair.Value.OnBroke += OnFail;
            pair.Value.OnDone += OnSuccess;
            this.Service?.Start(pair.Value.GetType().ToString());
            pair.Value.Execute();
        }

        private void OnSuccess() {
            var pair = Queue.Dequeue();
            // Unsubscribing stops a promise that fires again from advancing the queue a second
            // time.
            pair.Value.OnBroke -= OnFail;
            pair.Value.OnDone -= OnSuccess;
            this.Service?.Finish(pair.Value.GetType().ToString());
            FinishOrExecuteNext();
        }

        private void FinishOrExecuteNext() {
            if (Queue.Count == 0) {
                ExecutionFinished();
                return;
            }

            ExecuteNext();
        }

        private void OnFail() {
            var pair = Queue.Peek();
            pair.Value.OnBroke -= OnFail;
            pair.Value.OnDone -= OnSuccess;
            this.Service?.Finish(pair.Value.GetType().ToString());
            // When the failed entry is a Than entry, it is dropped together with every Than entry
            // right behind it. For example, with [T1 Than, T2 Than, A3 Always], if T1 fails then
            // T1 and T2 are dropped and A3 runs next. When the failed entry is an Always entry,
            // this loop removes nothing.
            while (Queue.Count != 0 && Queue.Peek().Key == PromiseState.THAN) {
                Queue.Dequeue();
            }

            if (pair.Key == PromiseState.ALWAYS) {
                ExecutionCorupted(pair);
                return;
            }

            FinishOrExecuteNext();
        }

        private void ExecutionCorupted(KeyValuePair<PromiseState, IPromise> entry) {
            state = ExecutorState.CORUPTED;
            onCorupted?.Invoke();
        }

        private void ExecutionFinished() {
            state = ExecutorState.FINISHED;
            onFinished?.Invoke();
        }
    }
}
