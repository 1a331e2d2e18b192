/*
 * Developer button that calls Crashlytics.Crash to trigger a crash on demand; the services
 * argument is ignored.
 */
using Fabric.Crashlytics;

namespace Welnevan.Controller.Services.DevService
{
    public class CrashlyticsCrashButton : IDevButton
    {
        public CrashlyticsCrashButton(ICarServices services)
		{
        }

        public void Action()
        {
            Crashlytics.Crash();
        }

        public string Title()
        {
            return "CrashlyticsCrash";
        }
    }
}
