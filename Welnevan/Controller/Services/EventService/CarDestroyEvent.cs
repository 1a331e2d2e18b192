/*
 * Car event carrying the field model list passed to CarDestroy.
 */
using Welnevan.Controller.Services.Game.Model;
using System.Collections.Generic;
namespace Welnevan.Controller.Services.EventService
{
    public class CarDestroyEvent : CarEvent
    {
        public List<IFieldModel> list;
    }
}
