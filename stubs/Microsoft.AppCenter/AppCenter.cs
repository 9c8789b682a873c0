// Stand-in for the telemetry service's start call (Microsoft.AppCenter.AppCenter).
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Starts the given services; here it only writes which ones were started to the console.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Console.WriteLine("AppCenter started: " + string.Join(", ", services.Select(x => x.Name)));
        }
    }
}
