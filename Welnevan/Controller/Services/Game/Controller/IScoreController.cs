/*
 * Declares score state with two read-only totals, Score and RealScore, a per-ScoreType breakdown,
 * and a settable Action<int> for point changes.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IScoreController
    {
        Action<int> OnPointsChanged { get; set;}
        int Score { get; }
        int RealScore { get; }
        Dictionary<ScoreType, int> TypesToScore { get; }
        /// <summary>
        /// The count defaults to 1, so omitting it asks for the points of a count of one.
        /// </summary>
        int GetPointsByType(ScoreType type, int count = 1);
        void Refresh();
        void Add( ScoreType type );
        void AddCarMatch(int matchCount);
        void AddCarRun();
        void AddMultiple(ScoreType type, int count);
        int GetLastCarMatch();
        int GetLastCarRun();
        void SetScore(int score);
    }
}
