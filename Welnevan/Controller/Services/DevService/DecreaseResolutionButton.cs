/*
 * Dev-panel action that shrinks the full-screen resolution in 5% steps of the resolution captured
 * when the button was built, using the percentage it shares with IncreaseResolutionButton.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class DecreaseResolutionButton : IDevButton
    {
        private readonly ICarServices Services;
        private readonly int startWidth;
        private readonly int startHeight;
        private const int decreaseFactor = 5;

        public DecreaseResolutionButton(ICarServices services)
        {
            Services = services;
            startWidth = Screen.currentResolution.width;
            startHeight = Screen.currentResolution.height;
        }

        public void Action()
        {
            // The factor is shared static state. For example, one press from 100 gives 95, so
            // 1920x1080 becomes 1824x1026, with integer division truncating.
            IncreaseResolutionButton.CurrentFactor -= decreaseFactor;
            Screen.SetResolution(startWidth * (IncreaseResolutionButton.CurrentFactor) / 100, startHeight * (IncreaseResolutionButton.CurrentFactor) / 100, true);
        }

        public string Title()
        {
            return "Decrease Resolution";
        }
    }
}
