using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Coloured signs: a match of cars of the sign's colour beside one hits it (<see cref="BollardTargetStrategy"/>);
    /// its hit (ColorTargetHit) sends it to the target icon when the value of its tile runs out, which counts it.
    /// </summary>
    public class ColorTargetStrategy : BollardTargetStrategy
    {
        public ColorTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }

        protected override ScoreType Score
        {
            get { return ScoreType.COLOR_TARGET; }
        }

        protected override bool IsHitBy(IFieldModel target, IFieldModel car)
        {
            // Only matched cars of the sign's own colour hit it. Other cars in the same match do
            // not.
            return target.Color == car.Color;
        }
    }
}
