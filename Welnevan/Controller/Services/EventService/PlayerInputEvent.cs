using Welnevan.Controller.Utils;
using Welnevan.Model;
namespace Welnevan.Controller.Services.EventService
{
    /// <summary>
    /// EventService reuses one instance and sets both fields before each dispatch.
    /// </summary>
    public class PlayerInputEvent : CarEvent
    {
        public PlayerInputType type;
        public Point position;
    }
}
