using System.Collections.Generic;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    /// <summary>
    /// Holds the score texts of one move until the board settles: a score is kept per field
    /// (<see cref="DelayScore"/>), further points for that field are added to it (<see cref="CombineDelayedScore"/>),
    /// and <see cref="Refresh"/> shows them all at once.
    /// </summary>
    public class TextController : ITextController
    {
        private readonly IBoardView View;
        private readonly Dictionary<Point, DelayedScore> scores = new Dictionary<Point, DelayedScore>();
        /// <summary>
        /// Fields in the order their first score arrived. Refresh walks this list rather than the
        /// dictionary, so the texts appear in arrival order.
        /// </summary>
        private readonly List<Point> order = new List<Point>();

        public TextController(IBoardView view)
        {
            View = view;
        }

        public void Refresh()
        {
            for (int i = 0; i < order.Count; i++)
            {
                DelayedScore score = scores[order[i]];
                View.ShowScoreFx(score.Points, score.Color, score.Position);
            }
            scores.Clear();
            order.Clear();
        }

        /// <summary>
        /// Another score for a field already held adds its points to the held one. The position and
        /// color from the first call for that field are kept.
        /// </summary>
        public void DelayScore(Vector2 position, Point field, int points, string color)
        {
            DelayedScore score;
            if (scores.TryGetValue(field, out score))
            {
                score.Points += points;
                return;
            }
            scores[field] = new DelayedScore(position, points, color);
            order.Add(field);
        }

        /// <summary>
        /// Adds only to a score already delayed for this field. Points for a field with no held
        /// score are dropped.
        /// </summary>
        public void CombineDelayedScore(Point position, int points)
        {
            DelayedScore score;
            if (scores.TryGetValue(position, out score))
            {
                score.Points += points;
            }
        }

        private class DelayedScore
        {
            public readonly Vector2 Position;
            public readonly string Color;
            public int Points;

            public DelayedScore(Vector2 position, int points, string color)
            {
                Position = position;
                Points = points;
                Color = color;
            }
        }
    }
}
