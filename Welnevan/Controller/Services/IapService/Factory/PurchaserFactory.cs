/*
 * Picks the purchaser for the running platform: AndroidPurchaser, built on Unity IAP, on Android,
 * and WebPurchaser on every other platform, iOS and the editor included.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.IapService.Factory
{
    public static class PurchaserFactory
    {
        public static IPurchaser Create(IShopResponseHandler handler, ICarServices services)
        {
            IPurchaser purchaser;

            if (IsAndroid())
            {
                purchaser = new AndroidPurchaser(handler, services);
            }
            else
            {
                purchaser = new WebPurchaser(handler, services);
            }

            return purchaser;
        }

        private static bool IsAndroid()
        {
            return Application.platform == RuntimePlatform.Android;
        }
    }
}
