/*
 * SqlLite data access with Init, levels read in ascending order into a SortedList keyed by int,
 * per-level scores, and a pending score-to-send record. Reads deliver results through Action
 * callbacks, and some writes take a completion callback.
 */
using System;
using System.Collections.Generic;

using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService
{
	public interface ISqlLiteProvider
	{
		void Init();
		void GetLevelsOrderedAsc(Action<SortedList<int, LevelModel>> onComplete);
		void UpsertLevel(LevelModel level);
		void GetScores(int level, Action<List<ScoreModel>> onComplete);
		void UpsertScores(int level, List<ScoreModel> scores);
		void UpsertScoreToSend(int level, int score, Action onComplete);
		void GetScoreToSend(Action<ScoreToSendModel> onComplete);
		void DeleteScoreToSend(int level, int score, Action onComplete);
	}
}
