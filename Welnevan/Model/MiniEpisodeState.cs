/*
 * Mini-episode states Default, Won and Completed, with implicit values 0 to 2.
 */
namespace Welnevan.Model
{
    public enum MiniEpisodeState
    {
        Default,
        Won,
        Completed
    }
}
