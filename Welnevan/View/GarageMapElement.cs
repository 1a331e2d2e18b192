/*
 * Configures the shared map element for the garage: its type, the prefab it shows, the level at
 * which it unlocks, and the unlocker from the unlock service that the base uses.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.MapService;
using Welnevan.Controller.Services.UnlockService;
using Welnevan.Model;

namespace Welnevan.View
{
    /// <summary>The garage on the map, until it is unlocked.</summary>
    public class GarageMapElement : MapElement
    {
        public GarageMapElement(ICarServices services) : base(services) { }

        public override MapElementType Type
        {
            get { return MapElementType.Garage; }
        }

        protected override int UnlockLevel
        {
            // Uses the constant held by MapEntrance, so both read the same unlock level.
            get { return MapEntrance.UNLOCK_GARAGE_LEVEL; }
        }

        protected override string Prefab
        {
            get { return "Map_Garage"; }
        }

        protected override IUnlocker Unlocker
        {
            get { return Services.UnlockService.Garage; }
        }
    }
}
