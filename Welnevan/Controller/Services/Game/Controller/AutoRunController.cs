/*
 * Scores and removes a field that runs off the board on its own. BeforeAutoRun is meant to come
 * first. For a target field it plays a fly effect at a shifted cell, adds the ambulance score and
 * queues delayed score text in the target colour. For any other field it adds a car-run score and
 * queues text in the car's asset colour. AutoRun then raises the auto-run event before destroying
 * the field, so the event is raised while the field is still on the board.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class AutoRunController : IAutoRunController
    {
        private readonly IBoardModel Model;

        public AutoRunController(IBoardModel model)
        {
            Model = model;
        }

        public void BeforeAutoRun(Vector2 position, IFieldModel fieldModel)
        {
            if (fieldModel.IsTypeOf(FIELDS.Target))
            {
                Model.FlyAnimationController.AnimateTarget(ConvertPositionToCurrent(fieldModel.Position, fieldModel.Direction));
                Model.ScoreController.Add(ScoreType.AMBULANCE);
                Model.TextController.DelayScore(position, fieldModel.Position, Model.ScoreController.GetPointsByType(ScoreType.AMBULANCE), CarColorTypes.TARGET);
            }
            else
            {
                // AddCarRun must come before GetLastCarRun, or the delayed text would show the
                // previous run's points.
                Model.ScoreController.AddCarRun();
                var color = CarColorTypes.GetColorFromAsset(fieldModel.Asset);
                Model.TextController.DelayScore(position, fieldModel.Position, Model.ScoreController.GetLastCarRun(), color);
            }                
        }

        public void AutoRun(IFieldModel fieldModel)
        {
            Model.EventService.AutoRun(fieldModel);
            Model.DestroyField(fieldModel);
        }

        /// <summary>
        /// Moves the point one cell on one axis: direction 1 adds one to x, 2 takes one from y, 3
        /// takes one from x, 4 adds one to y. Any other value returns the point as given. For
        /// example, (5,5) with direction 2 gives (5,4).
        /// </summary>
        private Point ConvertPositionToCurrent(Point position, int direction)
        {
            Point result = position;
            if (direction == 2)
            {
                result.y -=1;
            }
            else if (direction == 4)
            {
                result.y += 1;
            }
            else if (direction == 3)
            {
                result.x -= 1;
            }
            else if (direction == 1)
            {
                result.x += 1;
            }
            return result;
        }
    }
}
