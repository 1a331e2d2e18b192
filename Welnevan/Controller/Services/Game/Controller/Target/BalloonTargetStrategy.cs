using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Balloon targets: hit by the matches beside them until the value of their tile runs out (see CreateBollardProcess for their stages).
    /// </summary>
    public class BalloonTargetStrategy : BollardTargetStrategy
    {
        public BalloonTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }

        /// <summary>
        /// Only the score differs from the other standing targets; hits and counting come from
        /// BollardTargetStrategy.
        /// </summary>
        protected override ScoreType Score
        {
            get { return ScoreType.BALLOON; }
        }
    }
}
