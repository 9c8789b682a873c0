namespace Mango.Models
{
    /// <summary>
    /// Device information.
    /// </summary>
    public class DeviceInformation
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>The manufacturer.</value>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the version string.
        /// </summary>
        /// <value>The version string.</value>
        public string VersionString { get; set; }

        /// <summary>
        /// Gets or sets the platform.
        /// </summary>
        /// <value>The platform.</value>
        public string Platform { get; set; }

        /// <summary>
        /// Gets or sets the idiom.
        /// </summary>
        /// <value>The idiom.</value>
        public string Idiom { get; set; }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        public string DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the device token.
        /// </summary>
        /// <value>The device token.</value>
        public string DeviceToken { get; set; }
    }
}
