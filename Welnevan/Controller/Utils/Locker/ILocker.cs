/*
 * Counter-style lock with a read-only Value that Increase and Decrease change. Each of those takes
 * an optional source string that defaults to empty, and OnUnlocked is an event.
 */
using System;

namespace Welnevan.Controller.Utils.Locker
{
    public interface ILocker
    {
        event Action OnUnlocked;

        int Value
        {
            get;
        }

        void Increase(string source = "");

        void Decrease(string source = "");

        bool IsUnlocked();
    }
}
