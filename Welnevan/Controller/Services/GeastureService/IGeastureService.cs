/*
 * Exposes a swipe detector, an Update step and an active flag that is switched through SetActive.
 */
using Welnevan.Controller.Services.GeastureService.Factory;

namespace Welnevan.Controller.Services.GeastureService
{
    public interface IGeastureService
    {
        bool IsActive { get; }

        IGeastureDetector Detector { get; }

        #region Life cycle

        void Update();

        void SetActive(bool isActive);

        #endregion
    }
}
