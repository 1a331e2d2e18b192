/*
 * Three integer values, X, Y and Z, each readable and writable.
 */
namespace Welnevan.Controller.Services.Game.Model
{
    public interface IStarPoints
    {
        int X { get; set; }

        int Y { get; set; }

        int Z { get; set; }
    }
}
