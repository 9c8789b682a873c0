// Stand-in for Xamarin.Essentials DeviceInfo (the phone's device details), set by the host.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Every property here is settable and starts from a fixed default; in Xamarin.Essentials they
    /// are read-only and filled from the device.
    /// </summary>
    public static class DeviceInfo
    {
        #region Properties

        public static string Model { get; set; } = "Unknown";

        public static string Manufacturer { get; set; } = "Unknown";

        public static string Name { get; set; } = Environment.MachineName;

        public static string VersionString { get; set; } = Environment.OSVersion.Version.ToString();

        public static DevicePlatform Platform { get; set; } = new DevicePlatform("Unknown");

        public static DeviceIdiom Idiom { get; set; } = new DeviceIdiom("Unknown");

        public static DeviceType DeviceType { get; set; } = DeviceType.Physical;

        #endregion
    }

    public readonly struct DevicePlatform
    {
        readonly string _name;

        public DevicePlatform(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name ?? "";
        }
    }

    public readonly struct DeviceIdiom
    {
        readonly string _name;

        public DeviceIdiom(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name ?? "";
        }
    }

    public enum DeviceType
    {
        Physical,
        Virtual
    }
}
