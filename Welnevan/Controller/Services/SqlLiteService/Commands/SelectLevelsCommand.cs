/*
 * Reads every stored level with its time, ordered by level, into a list sorted by level. The list
 * goes to the callback once all rows are read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {

    public class SelectLevelsCommand : SqlSelectCommand {
        private readonly Action<SortedList<int, LevelModel>> OnComplete;

        // Members
        public override string Query { get; set; }
        public readonly SortedList<int, LevelModel> Levels = new SortedList<int, LevelModel>();

        // Construction
        public SelectLevelsCommand(Action<SortedList<int, LevelModel>> onComplete) {
            Query =
                string.Format(CultureInfo.InvariantCulture, "SELECT {0},{1} FROM {2} ORDER BY {3} ASC", LevelDescription.LevelColumn, LevelDescription.TimeColumn, LevelDescription.TableName, LevelDescription.LevelColumn);
            OnComplete = onComplete;
        }

        // Interface
        public override void Complete() {
            // Complete runs after Execute, so the list is already full; with no rows it is empty,
            // not null.
            OnComplete(Levels);
        }
        /// <summary>
        /// Called once per row by the base class: column 0 is the level and column 1 is read as a
        /// DateTime. SortedList.Add throws on a duplicate key, which the UNIQUE level column rules
        /// out.
        /// </summary>
        public override void Read(IDataRecord record) {
            var level = new LevelModel();
            level.Level = record.GetInt32(0);
            level.LastUpdate = record.GetDateTime(1);
            Levels.Add(level.Level, level);
        }
    }
}
