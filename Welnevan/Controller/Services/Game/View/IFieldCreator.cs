/*
 * Builds a field view for a given field model. IBoardView exposes one of these as its settable
 * FieldCreator.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View.Clip;

namespace Welnevan.Controller.Services.Game.View
{
    public interface IFieldCreator
    {
        IFieldView Create(IFieldModel fieldModel);
    }
}
