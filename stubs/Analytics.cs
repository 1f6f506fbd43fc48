// Stand-in for Unity Analytics: a custom event is printed with its values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Engine.Print("[analytics] " + customEventName);

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Engine.Print("[analytics] " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
    }
}
