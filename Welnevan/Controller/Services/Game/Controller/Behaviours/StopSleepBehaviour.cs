/*
 * Puts a car to sleep when a move ends on one of the stop positions: it adds and shows the SLEEP
 * state and hands the field to the board's sleep behaviour. When the board target is an ambulance,
 * target fields are treated the same way as cars.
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
    public class StopSleepBehaviour : IBehaviour {
        public readonly HashSet<Point> Stops;

        private IBoardModel model;
        private bool isAmbulance;
        private ISleepBehaviour sleepBehaviour;

        public StopSleepBehaviour(HashSet<Point> stops) {
            this.Stops = stops;
        }

        public void Init(IBoardModel model, IBoardView view) {
            this.model = model;
            // Read once at Init, so a later change of target is not picked up.
            this.isAmbulance = model.Target.isAmbulance();

            model.EventService.AddListener<EventService.FieldMovedEvent>(this.OnFieldMoved);
        }

        public void Update() {}

        public void Destroy() {
            this.model.EventService.RemoveListener<EventService.FieldMovedEvent>(this.OnFieldMoved);
            // Stops is the constructor's set itself, so this also clears it for the caller.
            this.Stops.Clear();
        }

        private void OnFieldMoved(EventService.FieldMovedEvent e) {
            IFieldModel model = e.fieldView.Model;
            bool isTarget = this.isAmbulance && model.IsTypeOf(FIELDS.Target);
            if(model.IsTypeOf(FIELDS.Car) || isTarget) {
                if(this.Stops.Contains(model.Position)) {
                    model.States.Add(CarStateTypes.SLEEP);
                    model.ShowStatus(CarStateTypes.SLEEP);
                    // The sleep behaviour is looked up on first use and then cached for later
                    // moves.
                    if(null == this.sleepBehaviour) {
                        this.sleepBehaviour = this.model.BehaviourController.GetBehaviour<ISleepBehaviour>();
                    }
                    this.sleepBehaviour.Add(model);
                }
            }
        }
    }
}
