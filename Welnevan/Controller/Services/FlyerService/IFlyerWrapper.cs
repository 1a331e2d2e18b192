/*
 * Declares the lower-level wrapper whose Init takes the app id and key directly, with debug off by
 * default.
 */
using System.Collections.Generic;

namespace Welnevan.Controller.Services.FlyerService
{
    public interface IFlyerWrapper
    {
        void Init(string flyerAppId, string flyerKey, bool debug = false);
        void SetCustomerUserId(string customId);
        void TrackRichEvent(string key, Dictionary<string, string> eventValues);
    }
}
