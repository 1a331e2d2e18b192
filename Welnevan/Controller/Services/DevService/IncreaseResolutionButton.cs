/*
 * Dev-panel action that enlarges the full-screen resolution in 5% steps of the resolution read
 * when the button was built.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class IncreaseResolutionButton : IDevButton
    {
        /// <summary>
        /// Percentage of the start resolution, starting at 100. It is static, so
        /// DecreaseResolutionButton changes the same value and it persists across instances.
        /// </summary>
        public static int CurrentFactor = 100;
        
        private readonly ICarServices Services;
        private readonly int startWidth;
        private readonly int startHeight;
        private const int increaseFactor = 5;
        

        public IncreaseResolutionButton(ICarServices services)
        {
            Services = services;
            startWidth = Screen.currentResolution.width;
            startHeight = Screen.currentResolution.height;
        }

        public void Action()
        {
            CurrentFactor += increaseFactor;
            // For example, a factor of 105 with a 1280x720 start gives 1344x756.
            Screen.SetResolution(startWidth * (CurrentFactor) / 100, startHeight * (CurrentFactor) / 100, true);
        }

        public string Title()
        {
            return "Increase Resolution";
        }
    }
}
