/*
 * Dev-panel action that lowers Application.targetFrameRate by five but never below five. From
 * Unity's default of -1, the first press gives 5.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class DecreaseTargetFrameRateButton : IDevButton
    {
        public DecreaseTargetFrameRateButton(ICarServices services)
        {
        }

        public void Action()
        {
            Application.targetFrameRate = Mathf.Max(5, (Application.targetFrameRate - 5));
        }

        public string Title()
        {
            return "Decrease FPS";
        }
    }
}
