/*
 * Per-level records and queries: recording a win with score and rating, unlock and conquer checks,
 * star counts and the hard flag.
 */
namespace Welnevan.Controller.Services.LevelService
{
    public interface ILevelService
    {
        void LevelWon(int index, int score, float rating);

        bool IsUnlocked(int index);

        bool IsConquered(int index);

        int GetStarCount(int index);
        
        /// <summary>
        /// This overload adds a score argument, so stars can be counted for a score given by the
        /// caller.
        /// </summary>
        int GetStarCount(int index, int score);
        
        bool IsHard(int index);
    }
}
