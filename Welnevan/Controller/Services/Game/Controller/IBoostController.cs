/*
 * Declares a Destroyable boost controller exposing a read-only IsActive flag.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IBoostController:Destroyable
    {
        bool IsActive { get;}
    }
}
