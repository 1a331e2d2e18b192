/*
 * Dev-panel action that throws an unhandled exception on a newly started background thread rather
 * than on the calling thread.
 */
using System.Threading;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class AnotherThreadCrashButton : IDevButton
    {
        public AnotherThreadCrashButton(ICarServices services)
        {
        }

        public void Action()
        {
            new Thread(() => { throw new System.Exception("Forced exception"); }).Start();
        }

        public string Title()
        {
            return "AnotherThreadException";
        }
    }
}
