// Stand-in for HUF analytics (HUF.Analytics.API), an analytics framework that is not here: an event built by the game.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace HUF.Analytics.API
{
    public class AnalyticsEvent
    {
        private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        private AnalyticsEvent(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; private set; }

        public static AnalyticsEvent Create(string eventName)
        {
            return new AnalyticsEvent(eventName);
        }

        public AnalyticsEvent ST1(string value)
        {
            return Parameter("st1", value);
        }

        public AnalyticsEvent ST2(string value)
        {
            return Parameter("st2", value);
        }

        public AnalyticsEvent ST3(string value)
        {
            return Parameter("st3", value);
        }

        public AnalyticsEvent Value(int value)
        {
            return Parameter("value", value);
        }

        public AnalyticsEvent Parameter(string key, object value)
        {
            parameters.RemoveAll(p => p.Key == key);
            parameters.Add(new KeyValuePair<string, object>(key, value));
            return this;
        }

        public override string ToString()
        {
            var sb = new StringBuilder(EventName);
            foreach (var p in parameters)
            {
                sb.Append(' ').Append(p.Key).Append('=').Append(System.Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }
    }
}
