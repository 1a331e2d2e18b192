/*
 * Extends IBehaviour with Add, removal with or without animation, each taking a score flag, and a
 * settable SleepRemovedCount.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public interface ISleepBehaviour : IBehaviour
    {
        void RemoveWithAnim(IFieldModel field, bool addScores);
        void RemoveWithoutAnim( IFieldModel field, bool addScores);
        void Add(IFieldModel field);
        int SleepRemovedCount { get; set; }
    }
}
