/*
 * Declares the same Escape signature as IChangeablePoleBehaviour, but as a separate interface
 * type.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public interface IPoleBehaviour : IBehaviour
    {
        void Escape(IFieldModel potentialTarget, bool addScore );
    }
}
