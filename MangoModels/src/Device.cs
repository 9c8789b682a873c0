namespace Mango.Models
{
    /// <summary>
    /// Device.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the sub title.
        /// </summary>
        /// <value>The sub title.</value>
        public string SubTitle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is detail visible.
        /// </summary>
        /// <value><c>true</c> if this instance is detail visible; otherwise, <c>false</c>.</value>
        public bool IsDetailVisible { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public DeviceStatus Status { get; set; }
    }
}
