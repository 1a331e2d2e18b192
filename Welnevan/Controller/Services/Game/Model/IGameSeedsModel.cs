/*
 * Holds one seed: a board string with its float rating, a car number, and whether the seed is Easy
 * or Hard.
 */
namespace Welnevan.Controller.Services.Game.Model
{
    public interface IGameSeedsModel
    {
        string Board { get; set; }

        float BoardRating { get; set; }

        int Car { get; set; }

        SeedType Type { get; set; }
    }

    public enum SeedType
    {
        Easy,

        Hard
    }
}
