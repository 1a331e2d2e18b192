/*
 * Extends IBehaviour with two removal methods, one of which skips statuses, and a settable
 * TarpaulinDestroyed counter.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public interface ITarpaulinBehaviour : IBehaviour
    {
        void Remove(IFieldModel field, bool addScore);
        void RemoveWithoutStatuses(IFieldModel field, bool addScore);
        int TarpaulinDestroyed { get; set; }
    }
}
