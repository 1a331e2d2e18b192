/*
 * Dev-panel action that calls the static crash method of a Java class through AndroidJavaClass, so
 * it works only on Android builds.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class CrashButton : IDevButton
    {
        public CrashButton(ICarServices services)
        {
        }

        public void Action()
        {
            using (AndroidJavaClass crash = new AndroidJavaClass("com.welnevan.crash.Crasher"))
            {
                crash.CallStatic("crash");
            }
        }

        public string Title()
        {
            return "Crash";
        }
    }
}
