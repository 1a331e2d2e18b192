/*
 * Declares a service that is initialized, set with a customer user id, sends keyed string-valued
 * events, and exposes an IFlyerHelper.
 */
using System.Collections.Generic;

namespace Welnevan.Controller.Services.FlyerService
{
    public interface IFlyerService
    {
        void Init();
        void SetCustomerUserID(string customId);
        void TrackRichEvent(string key, Dictionary<string, string> eventValues);
        IFlyerHelper Helper { get; }
    }
}
