using Welnevan.Controller.Services;
using Welnevan.Controller.Services.UnlockService;
using Welnevan.Model;

namespace Welnevan.View
{
    /// <summary>The daily spin wheel on the map, until it is unlocked and flies to its icon.</summary>
    public class SpinMapElement : MapElement
    {
        public SpinMapElement(ICarServices services) : base(services) { }

        public override MapElementType Type
        {
            get { return MapElementType.Spin; }
        }

        /// <summary>
        /// Level given to MapElement for the spin; Unlocker supplies the unlock state from
        /// UnlockService.Spin.
        /// </summary>
        protected override int UnlockLevel
        {
            get { return 13; }
        }

        protected override string Prefab
        {
            get { return "Map_Spin"; }
        }

        protected override IUnlocker Unlocker
        {
            get { return Services.UnlockService.Spin; }
        }
    }
}
