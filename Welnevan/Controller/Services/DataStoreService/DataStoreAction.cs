/*
 * Telemetry record for a client action, carrying session, time, colon-joined event name and an
 * integer value, and routed to the action stream of its environment.
 */
using Welnevan.Model;

namespace Welnevan.Controller.Services.DataStoreService
{
    public class DataStoreAction : DataStoreEvent
    {
        public string sessionId;
        public long timestamp;
        public string name;
        public int value;

        public DataStoreAction(string env)
        {
            Env = env;
        }

        public override string Stream()
        {
            return "car-action-" + Env;
        }
    }
}
