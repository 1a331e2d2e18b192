/*
 * Lists how a level can be started, from a default start to event-driven starts.
 */
namespace Welnevan.View
{
    public enum LevelStartSource
    {
        Default,
        Next,
        StarRaceEvent,
        FreeBoostEvent,
        MegaboostEvent
    }
}
