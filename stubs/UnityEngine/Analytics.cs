// Stand-in for the Unity engine's analytics service (UnityEngine.Analytics): events are written to the log, nothing is
// sent. Plain stand-in, not the service.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public static class Analytics
    {
        public static AnalyticsResult SetUserId(string userId) { Debug.Log("Analytics user: " + userId); return AnalyticsResult.Ok; }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var parts = new List<string>();
            if (eventData != null) foreach (var p in eventData) parts.Add(p.Key + "=" + p.Value);
            Debug.Log("Analytics event: " + customEventName + " {" + string.Join(", ", parts) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
