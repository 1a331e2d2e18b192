/*
 * Destroyable element initialised with a position, which can be disabled and enabled.
 */
namespace Welnevan.View
{
    public interface IFacebookRankConnector : Destroyable
    {
        void Init(int position);

        void Disable();

        void Enable();
    }
}
