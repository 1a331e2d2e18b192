/*
 * Turns the score into star progress. The constructor sets itself as the score controller's points
 * callback and runs once with the current real score, so a score that already exists lights its
 * stars at once. On each change, the bar fills to the score's share of the third star's points,
 * and stars are lit up to the count reached. StarCount only grows, so a falling score never takes
 * back a star.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    /// <summary>
    /// Follows the score (ScoreController.OnPointsChanged): fills the star bar up to the points of the third star
    /// and lights each star whose points are reached.
    /// </summary>
    public class StarController : IStarController
    {
        private readonly IBoardView View;
        private readonly IStarPoints StarPoints;

        public int StarCount { get; private set; }

        public StarController(IBoardView view, IBoardModel model, IStarPoints starPoints)
        {
            View = view;
            StarPoints = starPoints;
            // Plain assignment replaces any callback already set there.
            model.ScoreController.OnPointsChanged = OnPointsChanged;
            OnPointsChanged(model.ScoreController.RealScore);
        }

        private void OnPointsChanged(int points)
        {
            if (View.GuiView != null && View.GuiView.StarBar != null)
            {
                // With Z at 3000 and 1500 points, the bar is set to 0.5; when Z is 0 the division
                // is skipped and the bar stays empty.
                View.GuiView.StarBar.SetProgress(StarPoints.Z > 0 ? Mathf.Clamp01(points / (float) StarPoints.Z) : 0f);
            }

            int count = GetStarCount(points);
            // Starting from StarCount 0 with points past Y, StarType values 0 and 1 are lit in
            // order, and StarCount ends at 2.
            while (StarCount < count)
            {
                ActivateStar((StarType) StarCount);
                StarCount++;
            }
        }

        /// <summary>
        /// Thresholds are checked from the highest down, so the largest reached star wins.
        /// </summary>
        private int GetStarCount(int points)
        {
            if (points >= StarPoints.Z)
            {
                return 3;
            }
            if (points >= StarPoints.Y)
            {
                return 2;
            }
            return points >= StarPoints.X ? 1 : 0;
        }

        private void ActivateStar(StarType star)
        {
            if (View.GuiView != null && View.GuiView.StarBar != null)
            {
                View.GuiView.StarBar.ActivateStar(star);
            }
        }
    }
}
