/*
 * Plays the end-of-level sequence. Execute snapshots the remaining moves, builds the helpers and
 * registers Update as a per-frame tween. Update advances the helpers strictly in order, a banner
 * and then a spawner, each until it reports complete, while the sparkle spawner updates alongside.
 * After the last one completes, it waits destroyDelay seconds, then removes the tween, destroys
 * the helpers, refreshes the score and finishes the board.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller.RushHours;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;

namespace Welnevan.Controller.Services.Game.Controller {
    public class RushHoursController: IRushHoursController {

        public const float destroyDelay = 0.5F;

        readonly IBoardModel Model;
        readonly IBoardView View;

        public IRushHourUpdatable SparkleSpawner;
        public List<IRushHourUpdatable> Updatables = new List<IRushHourUpdatable>();

        ITween tween;

        /// <summary>
        /// Countdown used once every helper is complete; it starts at destroyDelay and is not
        /// reset.
        /// </summary>
        float time = destroyDelay;
        int position;

        public RushHoursController(IBoardModel model, IBoardView view) {
            Model = model;
            View = view;
        }

        public void Execute() {
            Model.MovesLeftController.SaveMoves();
            CreateHelpers();
            tween = View.TweenService.DummyUpdate(-1F, Update);
        }

        void CreateHelpers() {
            Updatables.Add(new RushHoursBaner(Model, View));
            Updatables.Add(new RushHoursSpawner(Model, View));
            SparkleSpawner = new RushHoursSparkleSpawner(Model, View);
        }

        void Update(float deltaTime) {
            // position indexes the helper currently running and reaches Updatables.Count once all
            // have completed.
            if (position >= Updatables.Count) {
                DestroyDelayed(deltaTime);
                return;
            }

            UpdateHelpers(deltaTime);
        }

        void DestroyDelayed(float deltaTime) {
            time -= deltaTime;
            if (time < 0) {
                Destroy();
            }
        }

        void UpdateHelpers(float deltaTime) {
            Updatables[position].Update(deltaTime);
            SparkleSpawner.Update(deltaTime);

            // A helper advances the sequence only when complete, and the next helper gets its
            // first Update on the following frame.
            if (Updatables[position].IsComplete()) {
                position++;
            }
        }

        void Destroy() {
            View.TweenService.Remove(tween);
            tween = null;
            for (int i = 0; i < Updatables.Count; i++) {
                Updatables[i].Destroy();
            }

            Updatables.Clear();
            Model.ScoreController.Refresh();
            Model.Finish();
        }
    }
}
