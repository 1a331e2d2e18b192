/*
 * Device description record, filled once per initialization with hardware, OS, app version,
 * language and install details, and routed to the device stream of the given environment.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DataStoreService
{
    public class DataStoreDevice : DataStoreEvent
    {
        public string deviceId;
        public string version;
        public string osVersion;
        public string osFamily;
        public string deviceModel;
        public string language;
        public string installDate;
        public string installSource;

        public DataStoreDevice(string env)
        {
            Env = env;
        }

        public override string Stream()
        {
            return "car-device-" + Env;
        }
    }
}
