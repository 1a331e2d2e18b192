/*
 * Rush-hour effect that spawns sparkle animations at random points in the screen areas around the
 * board grid. The constructor works out those areas once, from the main camera and the grid's
 * corner cells. Update counts time down and spawns one sparkle each time the count passes zero.
 * The effect never reports itself complete.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.RushHours
{
    public class RushHoursSparkleSpawner : IRushHourUpdatable
    {
        public const float AnimationOffset = 0.05f;
        public const float StartOffset = 1.5f;

        private readonly IBoardModel Model;
        private readonly IBoardView View;
        /// <summary>
        /// Starts at StartOffset, so the first sparkle waits 1.5 of accumulated deltaTime. After
        /// that the timer resets to AnimationOffset.
        /// </summary>
        private float time = StartOffset;

        public List<Rect> Rects = new List<Rect>();

        public RushHoursSparkleSpawner(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            GenerateRectangles();
        }

        public bool IsComplete()
        {
            return false;
        }

        public void Update(float deltaTime)
        {
            time -= deltaTime;

            if (time < 0)
            {
                SpawnSparkle();
                // The timer is reset rather than added to, so at most one sparkle spawns per
                // Update even when deltaTime is larger than 0.05.
                time = AnimationOffset;
            }
        }

        public void Destroy()
        {
        }

        private void SpawnSparkle()
        {
            View.AnimationService.GetRushSparkleAnimation().SetPosition(GetRandomPosition()).SetScale(Vector2.one).Build();
        }

        private void GenerateRectangles()
        {
            // LT and RB are the world positions of the viewport's top-left and bottom-right
            // corners. GT and GB are the positions of cell (0,0) and of the last cell.
            var LT = CameraUtils.main.ViewportToWorldPoint(new Vector3(0, 1, 0));
            var RB = CameraUtils.main.ViewportToWorldPoint(new Vector3(1, 0, 0));
            var GT = View.PositionProvider.GetPosition(new Point());
            var GB = View.PositionProvider.GetPosition(new Point(Model.Dimension.x - 1, Model.Dimension.y - 1));

            // Strip between the top of the screen and cell (0,0), across the full screen width.
            Rects.Add(new Rect(LT.x, LT.y, Mathf.Abs(LT.x - RB.x), Mathf.Abs(GT.y - LT.y)));

            // Side strips are added only when the grid has fewer columns than GridSize. The bottom
            // strip likewise depends on the row count.
            if (Model.Dimension.x < PositionProvider.GridSize)
            {
                Rects.Add(new Rect(LT.x, GT.y, Mathf.Abs(GT.x - LT.x), Mathf.Abs(GT.y - GB.y)));
                Rects.Add(new Rect(GB.x, GT.y, Mathf.Abs(GB.x - RB.x), Mathf.Abs(GT.y - GB.y)));
            }

            if (Model.Dimension.y < PositionProvider.GridSize)
            {
                Rects.Add(new Rect(LT.x, GB.y, Mathf.Abs(LT.x - RB.x), Mathf.Abs(GB.y - RB.y)));
            }
        }

        private Vector2 GetRandomPosition()
        {
            var rect = Rects[Random.Range(0, Rects.Count)];

            // Each Rect is read with y as its top edge, so the random point is measured downward
            // from y.
            return new Vector2(rect.x + rect.width * Random.value, rect.y - rect.height * Random.value);
        }
    }
}
