
/*
 * Crash report record that carries device, build, install and identity details along with the
 * stack trace and reason; its stream name is the crash prefix followed by the environment passed
 * to the constructor.
 */
namespace Welnevan.Controller.Services.DataStoreService
{
    public class DataStoreCrash : DataStoreEvent
    {
        public string deviceId;
        public string stackTrace;
        public string name;
        public string reason;
        public string version;
        public string installedVersion;
        public string deviceName;
        public string os;
        public string cognitoId;
        public string testId;
        public long timestamp;

        public DataStoreCrash(string env)
        {
            Env = env;
        }

        public override string Stream()
        {
            return "car-crash-" + Env;
        }
    }
}
