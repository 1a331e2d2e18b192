/*
 * Combines the settings button contract with access to an associated settings ring.
 */
namespace Welnevan.View.Elements
{
    public interface ISettingsRingButton : ISettingsButton, ICarViewElement
    {
        ISettingsRing Ring { get; }
    }
}
