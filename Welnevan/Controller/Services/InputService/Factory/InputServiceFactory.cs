/*
 * Picks the input controller for the platform: touch input on Android and iPhone players and mouse
 * input everywhere else, both built with the camera from CameraUtils.main.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.InputService.Factory
{
    public static class InputServiceFactory
    {
        public static IInputController CreateInputController()
        {
            if (IsMobile())
            {
                return new MobileInputController(CameraUtils.main);
            }
            else
            {
                return new WebInputController(CameraUtils.main);
            }

        }

        private static bool IsMobile()
        {
            var platform = Application.platform;
            return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        }
    }
}
