using Welnevan.Controller.Services.Game.View;
namespace Welnevan.Controller.Services.EventService
{
    /// <summary>
    /// EventService reuses one instance and sets fieldView before each dispatch.
    /// </summary>
    public class FieldMovedEvent : CarEvent
    {
        public IFieldView fieldView;
    }
}
