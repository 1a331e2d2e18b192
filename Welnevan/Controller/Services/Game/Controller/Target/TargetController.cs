/*
 * Picks a target strategy for the board at construction and forwards every target query to it. The
 * constructor tests the board's target against a fixed sequence of kinds, empty first and color
 * last, and builds the matching strategy. Init, Check, IsComplete, GetResult, SetProgress, Destroy
 * and Progress all delegate to Strategy. Strategy has a public setter, so it can be replaced after
 * construction.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model.Game;
using Welnevan.View;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    public class TargetController : ITargetController, Destroyable, Initializable
    {
        public ITargetStrategy Strategy { get; set; }

        /// <summary>
        /// Reads through to the current strategy, so it follows any strategy assigned through the
        /// setter.
        /// </summary>
        public ProgressModel Progress => Strategy.Progress;

        public TargetController(IBoardModel model, IBoardView view)
        {
            Strategy = CreateStrategy(model, view);
        }

        public void Init()
        {
            Strategy.Init();
        }

        public bool Check()
        {
            return Strategy.Check();
        }

        public bool IsComplete()
        {
            return Strategy.IsComplete();
        }

        public string GetResult()
        {
            return Strategy.GetResult();
        }

        public void SetProgress(int current)
        {
            Strategy.SetProgress(current);
        }

        public void Destroy()
        {
            Strategy.Destroy();
        }

        /// <summary>
        /// The first matching test wins, so a target passing two tests gets the earlier strategy.
        /// Example: a target that is both train and color gets TrainTargetStrategy. When no test
        /// matches, it returns null, leaving Strategy null.
        /// </summary>
        private ITargetStrategy CreateStrategy(IBoardModel model, IBoardView view)
        {
            if (model.Target.isEmpty())
            {
                return new EmptyTargetStrategy(model, view);
            }

            if (model.Target.isAmbulance())
            {
                return new AmbulanceTargetStrategy(model, view);
            }

            if (model.Target.isTrain())
            {
                return new TrainTargetStrategy(model, view);
            }

            if (model.Target.isTram())
            {
                return new TramTargetStrategy(model, view);
            }

            if (model.Target.isSnow())
            {
                return new SnowTargetStrategy(model, view);
            }

            if (model.Target.isChopper())
            {
                return new ChopperTargetStrategy(model, view);
            }

            if (model.Target.isGrass())
            {
                return new GrassTargetStrategy(model, view);
            }

            if (model.Target.isBin())
            {
                return new BinTargetStrategy(model, view);
            }

            if (model.Target.isTire())
            {
                return new TireTargetStrategy(model, view);
            }

            if (model.Target.isBalloon())
            {
                return new BalloonTargetStrategy(model, view);
            }

            if (model.Target.isWreck())
            {
                return new WreckTargetStrategy(model, view);
            }

            if(model.Target.isColorTarget())
            {
                return new ColorTargetStrategy(model, view);
            }

            return null;
        }
    }
}
