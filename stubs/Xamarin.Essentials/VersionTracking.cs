// Stand-in for Xamarin.Essentials VersionTracking (the installed app version), set by the host.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        public static string CurrentVersion { get; set; } = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "";
    }
}
