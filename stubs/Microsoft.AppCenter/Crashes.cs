// Stand-in for the telemetry service's crash reporting (Microsoft.AppCenter.Crashes.Crashes), named only in AppCenter.Start.
namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
