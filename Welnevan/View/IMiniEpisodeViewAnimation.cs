/*
 * Animation contract with a single Animate method that takes no parameters.
 */
namespace Welnevan.View
{
    public interface IMiniEpisodeViewAnimation
    {
        void Animate();
    }
}
