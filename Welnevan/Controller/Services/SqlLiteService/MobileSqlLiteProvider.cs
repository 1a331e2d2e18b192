/*
 * Runs SQLite commands one at a time on a background runner. Each public method builds command
 * objects and, from a thread-pool work item, pushes them onto a queue guarded by a lock. Work
 * takes one command per call, executes it through the connector, and posts its Complete to the
 * main thread, so callbacks run there. Init queues creation of the levels and pending-score tables
 * and starts the runner.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Welnevan.Controller.Services.AwsService.Firehose.Delivery;
using Welnevan.Controller.Services.MainThread;
using Welnevan.Controller.Services.SqlLiteService.Commands;
using Welnevan.Controller.Services.SqlLiteService.Connector;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService {

    public class MobileSqlLiteProvider : AbstractBackgroundRunner, ISqlLiteProvider {

        // Members
        private readonly ISqlLiteConnector Connector;
        /// <summary>
        /// Shared between the thread-pool producers and Work; every access goes through the lock.
        /// </summary>
        private readonly Queue<ISqlCommand> Commands = new Queue<ISqlCommand>(8);
        private readonly object @lock = new object();

        // Construction
        public MobileSqlLiteProvider(IThreadSafeQueue queue, ISqlLiteConnector connector) : base(queue, 60) {
            Connector = connector;
        }

        // Interface
        public void Init() {
            // Queued directly, before Start, so these creations are the first commands Work sees.
            EnqueueCommand(new CreateLevelsTableCommand());
            EnqueueCommand(new CreateScoresToSendTableCommand());
            Start();
        }
        public void GetLevelsOrderedAsc(Action<SortedList<int, LevelModel>> onComplete) {
            // Each call queues its own thread-pool item, so commands from separate calls may reach
            // the queue in a different order than the calls were made.
            ThreadPool.QueueUserWorkItem(a => { EnqueueCommand(new SelectLevelsCommand(onComplete)); });
        }
        public void UpsertLevel(LevelModel level) {
            ThreadPool.QueueUserWorkItem(a => { EnqueueCommand(new UpsertLevelCommand(level)); });
        }
        public void GetScores(int level, Action<List<ScoreModel>> onComplete) {
            ThreadPool.QueueUserWorkItem(a => {
                // Both go in from one work item in this order, so the level's table exists before
                // the select runs on it.
                EnqueueCommand(new CreateScoresTableCommand(level));
                EnqueueCommand(new SelectScoresCommand(level, onComplete));
            });
        }
        public void UpsertScores(int level, List<ScoreModel> scores) {
            ThreadPool.QueueUserWorkItem(a => {
                EnqueueCommand(new CreateScoresTableCommand(level));
                // Each score becomes its own insert, and each one pays the size check and opens
                // its own connection.
                for (var index = 0; index < scores.Count; index++) EnqueueCommand(new UpsertScoreCommand(level, scores[index]));
            });
        }
        public void UpsertScoreToSend(int level, int score, Action onComplete) {
            ThreadPool.QueueUserWorkItem(a => { EnqueueCommand(new UpsertScoreToSendCommand(level, score, onComplete)); });
        }
        public void GetScoreToSend(Action<ScoreToSendModel> onComplete) {
            ThreadPool.QueueUserWorkItem(a => { EnqueueCommand(new SelectScoreToSendCommand(onComplete)); });
        }
        public void DeleteScoreToSend(int level, int score, Action onComplete) {
            ThreadPool.QueueUserWorkItem(a => { EnqueueCommand(new DeleteScoreToSendCommand(level, score, onComplete)); });
        }

        // AbstractBackgroundRunner
        public override void Work() {
            // The lock is held through execution, so threads that enqueue wait until the running
            // command finishes.
            lock (@lock) {
                if (Commands.Count == 0) return;
                var command = Commands.Dequeue();
                Connector.Execute(command);
                // Reached only if Execute did not throw; the closure keeps this command so
                // Complete can read its results on the main thread.
                Queue.ExecuteOnMainThread(() => command.Complete());
            }
        }
        private void EnqueueCommand(ISqlCommand command) {
            try {
                lock (@lock) {
                    Commands.Enqueue(command);
                }
            } catch (Exception) {
                Queue.ExecuteOnMainThread(() => {  });
            }
        }
    }
}
