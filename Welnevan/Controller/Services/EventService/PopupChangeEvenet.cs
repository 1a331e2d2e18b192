using Welnevan.Model;
namespace Welnevan.Controller.Services.EventService
{
    /// <summary>
    /// EventService reuses one instance and sets type before each dispatch.
    /// </summary>
    public class PopupChangeEvent : CarEvent
    {
        public PopupType type;
    }
}
