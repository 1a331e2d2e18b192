/*
 * Picks the file provider for the running platform: iOS players get the iOS provider, and every
 * other platform, the editor included, gets the Android one.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.LocalStorage.Factory
{
    public static class LocalStorageFactory
    {
        public static ILocalStorageProvider CreateProvider()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return new IosLocalStorageProvider();
            }
            return new AndroidLocalStorageProvider();

        }
    }
}
