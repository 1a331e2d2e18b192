/*
 * Destroyable marker for the clean field boost: holds a board point and takes a new one through
 * Update.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Boost.CleanField
{
    public interface ICleanFieldIndicator : Destroyable
    {
        Utils.Point Point { get; }
        void Update(Utils.Point point);
    }
}
