/*
 * Lets callers place the locked-area clouds from a map height, refresh them as the camera moves,
 * and destroy them.
 */
namespace Welnevan.View
{
    public interface IEpisodeClouds : Destroyable
    {
        void Setup(float y);

        void Refresh();
    }
}
