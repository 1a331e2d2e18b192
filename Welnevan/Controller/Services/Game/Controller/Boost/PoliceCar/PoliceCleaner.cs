/*
 * Clears board tiles in timed batches. Callers queue single points or lists of points, then
 * Activate starts a per-frame update. After a first wait of 0.3 s, that update hands one queued
 * batch every 0.05 s to the model's tile cleaner. The view locker stays raised while batches
 * remain and is lowered once the queue drains, so batches should be queued before Activate or
 * while the run is going.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.Game.Controller.Boost.PoliceCar
{
    public class PoliceCleaner : IPoliceCleaner
    {
        /// <summary>
        /// Each entry is one batch; a single point is wrapped in a one-element list so both Enqueue
        /// overloads feed the same loop.
        /// </summary>
        private readonly Queue<List<Utils.Point>> Positions = new Queue<List<Utils.Point>>();
        private readonly IBoardModel Model;
        private readonly IBoardView View;

        private ITween updateTween;
        private float time = 0;

        public PoliceCleaner(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        public void Enqueue(Utils.Point position)
        {
            Positions.Enqueue(new List<Utils.Point> { position });
        }

        public void Enqueue(List<Utils.Point> positions)
        {
            Positions.Enqueue(positions);
        }

        public void Activate()
        {
            time = 0.3f;
            // The duration is effectively unbounded; the update is stopped from OnUpdate when the
            // queue empties, not by running out.
            updateTween = View.TweenService.DummyUpdate(float.MaxValue, OnUpdate);
            // Raised once for the whole cleaning run and balanced by the Decrease in OnUpdate when
            // the queue is empty.
            View.Locker.Increase("");
        }

        public void Destroy()
        {
            if (updateTween != null)
            {
                View.TweenService.Remove(updateTween);
                updateTween = null;
            }
        }

        private void OnUpdate(float deltaTime)
        {
            // The first batch is cleaned on the first frame that takes time below zero, about 0.3
            // s in; resetting to 0.05 drops any overshoot, so later batches come at least 0.05 s
            // apart.
            time -= deltaTime;
            if (time < 0)
            {
                List<Utils.Point> list = Positions.Dequeue();
                for (int i = 0; i < list.Count; i++)
                    Model.TileCleaner.Clean(list[i], false);

                time = 0.05f;
            }

            // Checked every frame after any dequeue, so the update stops on the same frame the
            // last batch is cleaned.
            if (Positions.Count == 0)
            {
                View.TweenService.Remove(updateTween);
                updateTween = null;
                View.Locker.Decrease("");
            }
        }
    }
}
