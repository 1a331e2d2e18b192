/*
 * Turns pointer input on the board into car spawns. A press on an arrow tile that is not blocked
 * highlights it through the arrow indicator, and releasing on that same grid point spawns there if
 * the tile is empty, otherwise it reports a misclick. Spawning plays a fly animation, and the car
 * and point wait in fields until OnAnimationFinished adds the field, decrements moves and lets the
 * bonus and move controllers react. SpawnStarted and SpawnEnded bracket each spawn on the
 * interactivity controller.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller {
    [LogAttributes("SpawnController")]
    public class SpawnController: ISpawnController {
        readonly IBoardView View;
        readonly IBoardModel Model;

        /// <summary>
        /// Grid point of the active highlight, or null when there is none; a release spawns only
        /// when it lands on this point.
        /// </summary>
        Point? lastHitPoint;

        Point pointToSpawn;
        /// <summary>
        /// Most recently spawned field, compared by reference in CheckIfFieldWasJustSpawned.
        /// </summary>
        public IFieldModel spawnedField;
        Car carToSpawn;

        public IArrowIndicator ArrowIndicator { get; set; } 

        public SpawnController(IBoardView view, IBoardModel model) {
            View = view;
            Model = model;
            ArrowIndicator = new ArrowIndicator(view, model);
        }

        public void OnInput(InputState state, Vector2 position) {
            Point point = GetPointFromPosition(position);
            
            // A null lastHitPoint never equals a point, so a release without a prior highlight
            // falls through.
            if (lastHitPoint == point && state == InputState.Release) {
                SpawnIfCan(point);
            }
            else if (state == InputState.Hit) {
                OnHit(point);
            } else if (point != lastHitPoint) {
                HideHit();
            }
        }
        
        public bool CheckIfFieldWasJustSpawned(IFieldModel fieldModel)
        {
            return spawnedField == fieldModel;
        }
            
        void SpawnIfCan(Point point) {

            if (CanSpawn())
            {
                HideHit();

                // Interaction is checked again at release time, and the tile must also be empty,
                // which OnHit does not check.
                if (Model.ArrowModule.IsArrow(point) && !Model.BlockedModule.IsBlocked(point) && Model.GetTile(point.x, point.y).IsEmpty())
                {
                    Spawn(point);
                }
                else
                {
                    Model.EventService.PlayerMissclick();
                }
            }

        }

        void OnHit(Point point) {
            // When interaction is disabled or the arrow is blocked, any existing highlight is
            // cleared instead.
            if (CanSpawn() && Model.ArrowModule.IsArrow(point) && !Model.BlockedModule.IsBlocked(point)) {
                ArrowIndicator.ShowHit(point);
                lastHitPoint = point;
            } else {
                HideHit();
            }
        }

        bool CanSpawn()
        {
            return Model.InteractivityController.IsInteractionEnabled();
        }

        void Spawn(Point point)
        {
            View.AudioService.Play("car_click", 1F);
            Model.InteractivityController.SpawnStarted();
            pointToSpawn = point;
            
            View.SpawnCar();

            Model.EventService.PlayerInput(Model.BoostController.IsActive ? PlayerInputType.BOOST : PlayerInputType.DEFAULT, point);

            // The car is obtained with ColorController.Get here, and Dequeue is only called when
            // the animation ends.
            carToSpawn = Model.ColorController.Get();
            Model.FlyAnimationController.AnimateCar(View.PositionProvider.GetPosition(point), carToSpawn.Asset, OnAnimationFinished);
        }

        void OnAnimationFinished()
        {
            Model.ColorController.Dequeue();
            IFieldModel field = Model.AddField(CreateFieldData(pointToSpawn, carToSpawn));
            spawnedField = field;
            // Captured before MoveController.OnSpawn so the sound check can tell whether the car
            // moved.
            Point startPoint = field.Position;
            
            View.CreateField(field);

            Model.MovesLeftController.Decrease();
            // The normal move and its sound check follow only when BonusCarController.OnSpawn
            // returns true.
            if (Model.BonusCarController.OnSpawn(field)) {
                Model.MoveController.OnSpawn(field.Direction);
                PlayCarInSoundWhenOutOfBoundsMoveOrNotMoved(field, startPoint);
            }

            Model.InteractivityController.SpawnEnded();
            
        }

        Point GetPointFromPosition(Vector2 position) {
            return View.PositionProvider.GetGridPosition(position);
        }

        FieldData CreateFieldData(Point position, Car car) {
            FieldData data = new FieldData() {
                Asset = car.Asset,
                Color = car.Color,
                Position = GetPositionFromPoint(position),
                ObjectId = car.Id,
                Direction = Model.ArrowModule.GetDirection(position)
            };
            // Police and megapolice boosts spawn as police fields; every other car type spawns as
            // a regular car.
            data.setType(car.type == BoostType.POLICE || car.type == BoostType.MEGAPOLICE ? FIELDS.Police : FIELDS.Car);
            return data;
        }

        string GetPositionFromPoint(Point point) {
            // Example: point (3, 5) becomes "3_5".
            return string.Concat(point.x, "_", point.y);
        }

        public void PlayCarInSoundWhenOutOfBoundsMoveOrNotMoved(IFieldModel fieldModel, Point startPosition)
        {
            // The car-in sound plays when the car stayed at its start point or ended out of
            // bounds.
            if (startPosition == fieldModel.Position || Model.BoundsModule.IsOutOfBounds(fieldModel.Position))
            {
                View.Model.SoundController.MainQueuePlayer.CarIn();
            }
        }

        void HideHit() {
            ArrowIndicator.HideHit();
            lastHitPoint = null;
        }
    }
}
