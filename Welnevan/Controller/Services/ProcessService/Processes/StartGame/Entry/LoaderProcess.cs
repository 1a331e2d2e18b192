/*
 * Keeps the loading popups on screen for a minimum time. The start time is taken at construction.
 * Once more than LoadingMinDuration time-service units have passed, both loader popups are hidden
 * and the process completes.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry
{
    public class LoaderProcess : IProcess
    {
        public const long LoadingMinDuration = 1000L;
        private readonly ICarServices Services;
        private readonly long StartTime;
        private bool completed;

        public LoaderProcess(ICarServices services)
        {
            Services = services;
            StartTime = Services.TimeService.Time;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            if (Services.TimeService.Time - StartTime > LoadingMinDuration)
            {
                Services.PopupService.Hide<GameLoaderPopup>();
                Services.PopupService.Hide<LoaderPopup>();

                completed = true;
            }
        }
    }
}
