/*
 * Declares a Destroyable strategy that moves one field model.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public interface IMoveStrategy:Destroyable
    {
        void Move(IFieldModel field );
    }
}
