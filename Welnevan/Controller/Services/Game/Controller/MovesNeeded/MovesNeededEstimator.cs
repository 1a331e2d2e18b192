/*
 * Chooses a moves-needed estimator from the board's target kind and passes Estimate on to it.
 * Train and tram share one estimator type, while ambulance and chopper each have their own. Each
 * estimator gets its own ClearCostEvaluator.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.MovesNeeded
{
    public class MovesNeededEstimator : IMovesNeededEstimator
    {
        public IMovesNeededEstimator Estimator;

        public MovesNeededEstimator(IBoardModel model) {
			if (model.Target.isTrain() || model.Target.isTram()) {
				Estimator = new TrainMovesNeededEstimator(model, new ClearCostEvaluator(model));
			} else if (model.Target.isAmbulance()) {
				Estimator = new AmbulanceMovesNeededEstimator(model, new ClearCostEvaluator(model));
			} else if (model.Target.isChopper()) {
				Estimator = new HelicopterMovesNeededEstimator(model, new ClearCostEvaluator(model));
			}
        }

        public int Estimate()
        {
            // Any other target kind leaves Estimator null, and the estimate is then 0.
            if (Estimator == null) {
                return 0;
            }

            return Estimator.Estimate();
        }
    }
}
