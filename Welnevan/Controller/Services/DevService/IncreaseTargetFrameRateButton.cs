/*
 * Dev-panel action that raises Application.targetFrameRate by five, capped at 60. From the default
 * of -1, the first press gives 4.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class IncreaseTargetFrameRateButton : IDevButton
    {
        public IncreaseTargetFrameRateButton(ICarServices services)
        {
        }

        public void Action()
        {
            Application.targetFrameRate = Mathf.Min(60, (Application.targetFrameRate + 5));
        }

        public string Title()
        {
            return "Increase FPS";
        }
    }
}
