/*
 * Happening states Default, Won, Lost and Completed, with implicit values 0 to 3.
 */
namespace Welnevan.Model
{
    public enum HappeningState
    {
        Default,
        Won,
        Lost,
        Completed
    }
}
