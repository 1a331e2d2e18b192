/*
 * Entry point the rest of the game calls to store levels, scores and pending scores locally. The
 * constructor always builds the mobile SQLite provider from the local storage path and the
 * main-thread queue. Every method forwards unchanged to Provider, so callbacks arrive wherever
 * that provider delivers them.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService {

    public class SqlLiteService : ISqlLiteProvider {

        // Members
        public ISqlLiteProvider Provider;

        // Construction
        public SqlLiteService(ICarServices services) {
            // Provider is a public field, so another provider can be assigned later and every
            // forwarding method then follows it.
            Provider = SqlLiteProviderFactory.CreateProvider(services.LocalStorageService.Provider.WritablePath,
                                                             services.MainThreadService.Queue);
        }

        // Interface
        public void Init() {
            // For the mobile provider this queues the base tables and starts the background
            // runner, so it comes before any other call.
            Provider.Init();
        }
        public void GetLevelsOrderedAsc(Action<SortedList<int, LevelModel>> onComplete) {
            Provider.GetLevelsOrderedAsc(onComplete);
        }
        public void UpsertLevel(LevelModel level) {
            Provider.UpsertLevel(level);
        }
        public void GetScores(int level, Action<List<ScoreModel>> onComplete) {
            Provider.GetScores(level, onComplete);
        }
        public void UpsertScores(int level, List<ScoreModel> scores) {
            Provider.UpsertScores(level, scores);
        }
        public void UpsertScoreToSend(int level, int score, Action onComplete) {
            Provider.UpsertScoreToSend(level, score, onComplete);
        }
        public void GetScoreToSend(Action<ScoreToSendModel> onComplete) {
            Provider.GetScoreToSend(onComplete);
        }
        public void DeleteScoreToSend(int level, int score, Action onComplete) {
            Provider.DeleteScoreToSend(level, score, onComplete);
        }
    }
}
