/*
 * Struct that pairs a string Id with a 32-bit integer Score.
 */
using System;

namespace Welnevan.Model.Scores
{
    public struct ScoreModel
    {
        public string Id;
	    public Int32 Score;
    }
}
