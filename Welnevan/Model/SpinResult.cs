/*
 * Spin outcomes Default and Bonus, with implicit values 0 and 1.
 */
namespace Welnevan.Model
{
    public enum SpinResult
    {
        Default,
        Bonus
    }
}
