/*
 * Unlocks the spin at player level 13. A player below that level gets a spin element added to the
 * map when the game state is set.
 */
using Welnevan.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.UnlockService {
    public class SpinUnlocker : Unlocker {
        public SpinUnlocker(ICarServices services)
            : base(services) { }

        protected override UnlockType UnlockType {
            get { return UnlockType.Spin; }
        }

        protected override int UnlockLevel {
            get { return 13; }
        }

        protected override void OnGameStateSetLocked() {
            Services.MapService.ElementsHolder.Add(new SpinMapElement(Services));
        }
    }
}
