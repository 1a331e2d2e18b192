/*
 * Car event without payload; listeners react to its type alone.
 */
namespace Welnevan.Controller.Services.EventService
{
    public class CarMatchFinish : CarEvent
    {
    }
}
