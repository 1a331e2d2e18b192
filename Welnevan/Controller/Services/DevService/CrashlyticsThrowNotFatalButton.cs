/*
 * Developer button that calls Crashlytics.ThrowNonFatal to raise a non-fatal error; the services
 * argument is not kept.
 */
using Fabric.Crashlytics;

namespace Welnevan.Controller.Services.DevService
{
    public class CrashlyticsThrowNotFatalButton : IDevButton
    {
        public CrashlyticsThrowNotFatalButton(ICarServices services)
        {
        }

        public void Action()
        {
            Crashlytics.ThrowNonFatal();
        }

        public string Title()
        {
            return "CrashlyticsThrowNotFatal";
        }
    }
}
