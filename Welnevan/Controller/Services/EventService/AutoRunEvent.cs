/*
 * Car event carrying one field model, filled in before each AutoRun dispatch.
 */
using Welnevan.Controller.Services.Game.Model;
namespace Welnevan.Controller.Services.EventService
{
    public class AutoRunEvent : CarEvent
    {
        public IFieldModel fieldModel;
    }
}
