namespace Welnevan.Controller.Services.EventService
{
    /// <summary>
    /// Base of the events that EventService dispatches; listeners are keyed by the event's class.
    /// </summary>
    public abstract class CarEvent
    {
    }
}
