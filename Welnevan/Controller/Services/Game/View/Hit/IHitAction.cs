/*
 * An action applied to a field's model and its view together, with a separate Complete step.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    public interface IHitAction
    {
        void Execute(IFieldModel model, IFieldView view);

        void Complete();
    }
}
