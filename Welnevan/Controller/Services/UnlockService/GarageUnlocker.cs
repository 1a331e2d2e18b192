/*
 * Unlocks the garage at player level 20. A player below that level gets a garage element added to
 * the map when the game state is set.
 */
using Welnevan.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.UnlockService {
    public class GarageUnlocker : Unlocker {
        public GarageUnlocker(ICarServices services)
            : base(services) { }

        protected override UnlockType UnlockType {
            get { return UnlockType.Garage; }
        }

        protected override int UnlockLevel {
            get { return 20; }
        }

        protected override void OnGameStateSetLocked() {
            Services.MapService.ElementsHolder.Add(new GarageMapElement(Services));
        }
    }
}
