/*
 * Keeps the board score as a committed total plus a pending buffer of points earned during the
 * current chain. Point tables come from settings, keyed by score type and count, and car matches
 * and car runs go through escalating buffers that share those tables. Every gain updates the
 * per-type totals and notifies OnPointsChanged with the combined value. Refresh commits the
 * buffer, shows the combo step and restarts both escalations.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller {
    [LogAttributes("ScoreController")]
    public class ScoreController : IScoreController
    {
        int score;
        /// <summary>
        /// Points earned since the last Refresh; RealScore and OnPointsChanged include them, Score
        /// does not.
        /// </summary>
        int pointsBuffer;

        readonly IBoardView View;
        readonly IBoardModel Model;
        readonly Type TypeOfScore;

        /// <summary>
        /// Maps each score type to a table of count to points; the CAR and RUN_CAR tables are the
        /// same dictionaries the buffers read.
        /// </summary>
        readonly Dictionary<ScoreType, Dictionary<int, int>> typesToPoints = new Dictionary<ScoreType, Dictionary<int, int>>();
        /// <summary>
        /// Running totals per type; Refresh does not clear them.
        /// </summary>
        readonly Dictionary<ScoreType, int> typesToScore = new Dictionary<ScoreType, int>();

        ICarMultiplyBuffer MatchCarBuffer;

        ICarRunBuffer RunCarBuffer;

        public int Score => score;

        public int RealScore => score + pointsBuffer;

        /// <summary>
        /// Must be assigned before any scoring call, because UpdateStarController invokes it
        /// without a null check.
        /// </summary>
        public Action<int> OnPointsChanged { get; set; }

        public Dictionary<ScoreType, int> TypesToScore => typesToScore;
        
        public ScoreController(IBoardModel model, IBoardView view) {
            Model = model;
            View = view;
            TypeOfScore = typeof(ScoreType);
            
            CreateScoreMap(model.SettingsService.GetScores());
            CreateBuffers(model.SettingsService.GetMultiplyHits());
        }

        public void SetScore(int value) {
            score = value;
            UpdateStarController();
        }

        public void Add(ScoreType type) {
            // Single-unit gains use the count-1 entry of the type's table, or 0 when none is
            // configured.
            int value = GetPointsByType(type, 1);
            AddScoresByType(type, value);
            pointsBuffer += value;
            UpdateStarController();
        }

        public void AddCarMatch(int matchCount) {
            int value = MatchCarBuffer.GetNext(matchCount);
            AddScoresByType(ScoreType.CAR, value);
            pointsBuffer += value;
            UpdateStarController();
        }

        public void AddCarRun() {
            int value = RunCarBuffer.GetNext();
            AddScoresByType(ScoreType.RUN_CAR, value);
            pointsBuffer += value;
            UpdateStarController();
        }
        
        public int GetLastCarMatch() {
            return MatchCarBuffer.GetLast();
        }

        public int GetLastCarRun() {
            return RunCarBuffer.GetLast();
        }

        public void AddMultiple(ScoreType type, int count) {
            // Example: 50 points at count 1 with count 3 adds 150; any count-3 entry in the table
            // is not consulted.
            int value = GetPointsByType(type, 1) * count;
            AddScoresByType(type, value);
            pointsBuffer += value;
            UpdateStarController();
        }

        public void Refresh() {
            score += pointsBuffer;
            // The combo effect receives the multiplier step reached in this chain, before it is
            // reset to 0.
            View.ShowComboFx(MatchCarBuffer.Value);
            MatchCarBuffer.Reset();
            RunCarBuffer.Reset();
            pointsBuffer = 0;
        }

        public int GetPointsByType(ScoreType type, int count) {
            if (typesToPoints.ContainsKey(type) && typesToPoints[type].ContainsKey(count)) {
                return typesToPoints[type][count];
            }

            return 0;
        }

        void AddScoresByType(ScoreType type, int score) {
            if (!typesToScore.ContainsKey(type)) {
                typesToScore.Add(type, 0);
            }

            typesToScore[type] += score;
        }

        void CreateScoreMap(System.Collections.ObjectModel.Collection<Welnevan.Model.Game.Objects.Score> scores) {
            foreach (Welnevan.Model.Game.Objects.Score score in scores) {
                GetOrCreateDictionaryForType(score.Type)[score.Count] = score.Points;
            }
        } 

        Dictionary<int, int> GetOrCreateDictionaryForType(string score) {
            Dictionary<int, int> dictionary = null;
            // Enum.Parse throws for a name that is not a ScoreType member, so every settings entry
            // must name one.
            if (!typesToPoints.TryGetValue((ScoreType) Enum.Parse(TypeOfScore, score), out dictionary)) {
                dictionary = new Dictionary<int, int>();
                typesToPoints[(ScoreType) Enum.Parse(TypeOfScore, score)] = dictionary;
            }

            return dictionary;
        }

        void CreateBuffers(System.Collections.ObjectModel.Collection<Welnevan.Model.Game.Objects.MultiplyHit> multiplyHits) {
            // string.Concat turns the enum value into its name, which GetOrCreateDictionaryForType
            // parses back, so the buffers get the same (possibly empty) tables as typesToPoints.
            MatchCarBuffer = new CarMultiplyBuffer(GetOrCreateDictionaryForType(string.Concat(ScoreType.CAR)), MultiplyHitsToArray(multiplyHits));
            RunCarBuffer = new CarRunBuffer(GetOrCreateDictionaryForType(string.Concat(ScoreType.RUN_CAR)));
        }

        float[] MultiplyHitsToArray(System.Collections.ObjectModel.Collection<Welnevan.Model.Game.Objects.MultiplyHit> multiplyHits) {
            float[] array = new float[multiplyHits.Count];
            for (int i = 0; i < multiplyHits.Count; i++) {
                // Positions are 1-based and must cover 1..Count; for example, positions 1 and 2
                // with multipliers 1.0 and 1.5 give {1.0, 1.5}.
                array[multiplyHits[i].position - 1] = multiplyHits[i].multiplier;
            }

            return array;
        }
        
        void UpdateStarController()
        {
            OnPointsChanged.Invoke(score + pointsBuffer);
        }
    }
}
