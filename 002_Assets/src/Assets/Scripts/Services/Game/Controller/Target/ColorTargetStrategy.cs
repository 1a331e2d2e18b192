using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Target fields of one colour are matched with the cars of that colour (ColorController); each hit one flies to the target icon and counts.
    /// </summary>
    public class ColorTargetStrategy : AbstractTargetStrategy
    {
        public ColorTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }
    }
}
