/*
 * Dev-panel action that throws a NullReferenceException on the calling thread by calling ToLower
 * on a null string.
 */
using System;

namespace Welnevan.Controller.Services.DevService
{
    public class ThrowNotFatalButton : IDevButton
    {
        public ThrowNotFatalButton(ICarServices services)
        {
        }

        public void Action()
        {
            string notNull = null;
            notNull.ToLower();
        }

        public string Title()
        {
            return "ThrowNotFatal";
        }
    }
}
