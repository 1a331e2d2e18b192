/*
 * Declares a bool Check, a bool spawn hook for a field, and Refresh.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IBonusCarController
    {
        bool Check();
        bool OnSpawn(IFieldModel fieldModel);
        void Refresh();
    }
}
