// Stand-in for UnityEngine.Analytics: nothing is sent; each event is kept in Analytics.Events and logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {
    public static class Analytics {
        public static readonly List<(string name, IDictionary<string, object> data)> Events = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            Events.Add((customEventName, eventData));
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
        }
    }
}
