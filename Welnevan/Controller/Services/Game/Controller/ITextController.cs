/*
 * Declares delayed score text at a position and field Point, combining more points into a delayed
 * score, and Refresh.
 */
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface ITextController
    {
        void Refresh();
        void DelayScore(Vector2 position, Point field, int points, string color);
        void CombineDelayedScore(Point position, int points);
    }
}
