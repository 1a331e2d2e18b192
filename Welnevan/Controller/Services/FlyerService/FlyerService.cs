using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.FlyerService
{
    /// <summary>
    /// AppsFlyer attribution analytics: the events go through the wrapper to the AppsFlyer plugin
    /// once Init has run (events before it are kept and sent then); Helper builds the game's events.
    /// </summary>
    public class FlyerService : IFlyerService
    {
        public IFlyerHelper Helper { get; private set; }

        private readonly bool release;
        private readonly IFlyerWrapper Wrapper;
        /// <summary>
        /// Events tracked before Init wait here in arrival order and are sent when Init runs.
        /// </summary>
        private readonly List<KeyValuePair<string, Dictionary<string, string>>> pending = new List<KeyValuePair<string, Dictionary<string, string>>>();
        /// <summary>
        /// Kept so that Init can hand the user id to the plugin if it was set before the plugin
        /// started.
        /// </summary>
        private string customerUserId;
        private bool initialized;

        public FlyerService(ICarServices services) : this(services.Parameters.release)
        {
        }

        /// <summary>release: AppsFlyer runs without its debug log (the launch Parameters' release).</summary>
        public FlyerService(bool release)
        {
            this.release = release;
            Wrapper = new FlyerWrapper();
            Helper = new FlyerHelper(this);
        }

        /// <summary>Starts AppsFlyer for this application. The launch Parameters hold no AppsFlyer dev key, so none is given.</summary>
        public void Init()
        {
            // Init runs once. A second call would start the plugin again and send no queued
            // events, because the queue is already empty.
            if (initialized)
            {
                return;
            }
            initialized = true;
            Wrapper.Init(Application.identifier, string.Empty, !release);
            if (customerUserId != null)
            {
                // The user id goes to the plugin before the queued events are replayed.
                Wrapper.SetCustomerUserId(customerUserId);
            }
            foreach (KeyValuePair<string, Dictionary<string, string>> e in pending)
            {
                Wrapper.TrackRichEvent(e.Key, e.Value);
            }
            // After this, initialized is true, so later events go straight to the wrapper and
            // never queue.
            pending.Clear();
        }

        public void SetCustomerUserID(string customId)
        {
            customerUserId = customId;
            if (initialized)
            {
                Wrapper.SetCustomerUserId(customId);
            }
        }

        public void TrackRichEvent(string key, Dictionary<string, string> eventValues)
        {
            if (initialized)
            {
                Wrapper.TrackRichEvent(key, eventValues);
            }
            else
            {
                // The dictionary is kept by reference, so any change the caller makes before Init
                // shows in what is sent.
                pending.Add(new KeyValuePair<string, Dictionary<string, string>>(key, eventValues));
            }
        }
    }
}
