/*
 * Dev-panel toggle between normal speed and 20x speed, done by setting Unity's global
 * Time.timeScale.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class ChangeGameSpeedButton : IDevButton
    {
        private readonly ICarServices Services;
        private bool isFast = false;

        public ChangeGameSpeedButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            // isFast tracks the last value set here: the first press sets 20, the next restores 1,
            // and so on.
            Time.timeScale = isFast ? 1 : 20;
            isFast = !isFast;
        }

        public string Title()
        {
            return "ChangeGameSpeed";
        }
    }
}
