/*
 * Init sets the debug flag, the key and the app id first, and only then starts tracking in a way
 * that depends on the platform. The other two methods each forward a single call to the plugin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.FlyerService
{
    /// <summary>Hands the flyer calls on to the AppsFlyer plugin.</summary>
    public class FlyerWrapper : IFlyerWrapper
    {
        public void Init(string flyerAppId, string flyerKey, bool debug = false)
        {
            AppsFlyer.setIsDebug(debug);
            AppsFlyer.setAppsFlyerKey(flyerKey);
            AppsFlyer.setAppID(flyerAppId);
            // On Android the plugin is started with init and the key. On every other platform an
            // app launch is tracked instead.
            if (Application.platform == RuntimePlatform.Android)
            {
                AppsFlyer.init(flyerKey);
            }
            else
            {
                AppsFlyer.trackAppLaunch();
            }
        }

        public void SetCustomerUserId(string customId)
        {
            AppsFlyer.setCustomerUserID(customId);
        }

        public void TrackRichEvent(string key, Dictionary<string, string> eventValues)
        {
            AppsFlyer.trackRichEvent(key, eventValues);
        }
    }
}
