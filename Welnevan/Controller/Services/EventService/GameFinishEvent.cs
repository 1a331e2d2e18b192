using Welnevan.Controller.Services.Game.Model;
namespace Welnevan.Controller.Services.EventService
{
    /// <summary>
    /// Carries no data; listeners register for this exact type.
    /// </summary>
    public class GameFinishEvent : CarEvent
    {
    }
}
