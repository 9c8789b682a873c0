// Stand-in for the telemetry service's event tracking (Microsoft.AppCenter.Analytics.Analytics).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Writes the event and its properties to the console as one line.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var line = "Analytics: " + name;
            if (properties != null && properties.Count > 0)
            {
                line += " {" + string.Join(", ", properties.Select(x => x.Key + "=" + x.Value)) + "}";
            }

            Console.WriteLine(line.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
        }
    }
}
