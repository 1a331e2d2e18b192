/*
 * Marks a car as blocked when a move ends on one of the stop positions: it adds the BLOCKED state,
 * shows it, and raises the view Locker for a 0.5 delay whose completion lowers it again. Pending
 * delay tweens are kept so Destroy can remove them along with the listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours {
    public class StopBlockBehaviour : IBehaviour {
        /// <summary>
        /// The set passed to the constructor is stored as is, so Clear in Destroy also empties the
        /// caller's set.
        /// </summary>
        public readonly HashSet<Point> Stops;
        public readonly List<ITween> Tweens = new List<ITween>();

        private IBoardModel model;
        private IBoardView view;

        public StopBlockBehaviour(HashSet<Point> stops) {
            this.Stops = stops;
        }

        public void Init(IBoardModel model, IBoardView view) {
            this.model = model;
            this.view = view;

            model.EventService.AddListener<EventService.FieldMovedEvent>(this.OnFieldMoved);
        }

        public void Update() {}

        public void Destroy() {
            this.model.EventService.RemoveListener<EventService.FieldMovedEvent>(this.OnFieldMoved);
            this.Stops.Clear();
            for(int i = 0; i < this.Tweens.Count; i++) {
                this.view.TweenService.Remove(this.Tweens[i]);
            }
            this.Tweens.Clear();
        }

        private void OnFieldMoved(EventService.FieldMovedEvent e) {
            IFieldModel model = e.fieldView.Model;
            if(model.IsTypeOf(FIELDS.Car) && this.Stops.Contains(model.Position)) {
                this.view.Locker.Increase("StopBlockBehaviour:OnFieldMoved");
                model.States.Add(CarStateTypes.BLOCKED);
                model.ShowStatus(CarStateTypes.BLOCKED);
                // The returned tween is kept so Destroy can remove it if it has not finished.
                this.Tweens.Add(this.view.TweenService.Delay(0.5f, this.OnTweenCompleted));
            }
        }

        private void OnTweenCompleted(ITween obj) {
            this.Tweens.Remove(obj);
            this.view.Locker.Decrease("StopBlockBehaviour:OnTweenCompleted");
        }
    }
}
