// Stand-in for UnityEngine.Analytics (Unity Analytics): events are recorded in
// StandInAnalytics.Events, nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StandInAnalytics.Events.Add(new StandInAnalytics.Event(customEventName, eventData));
            // Every call returns Ok here, unlike Unity, whose result can report a failure such as
            // AnalyticsDisabled or TooManyRequests.
            return AnalyticsResult.Ok;
        }
    }

    public static class StandInAnalytics
    {
        public class Event
        {
            public readonly string name;
            public readonly Dictionary<string, object> data;
            public Event(string name, IDictionary<string, object> data)
            {
                this.name = name;
                this.data = data != null ? new Dictionary<string, object>(data) : new Dictionary<string, object>();
            }
            public override string ToString() { return name; }
        }

        /// <summary>Stand-in only, for tests: every event sent since the last PlayerLoop.Reset, in order.</summary>
        public static readonly List<Event> Events = new List<Event>();

        static StandInAnalytics() { PlayerLoop.OnReset += Events.Clear; }
    }
}
