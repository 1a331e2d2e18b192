/*
 * Continue popup variants with explicit values 0 to 2, where Default is 0.
 */
namespace Welnevan.Model
{
    public enum ContinuePopupType
    {
        Default = 0,
        Bonus = 1,
        SuperBonus = 2
    }
}
