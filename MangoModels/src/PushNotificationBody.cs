using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mango.Models
{
    /// <summary>
    /// Push notification body.
    /// </summary>
    public class PushNotificationBody
    {
        /// <summary>
        /// Gets or sets the notification_content.
        /// </summary>
        /// <value>The notification content.</value>
        public PushNotificationContent notification_content { get; set; }

        /// <summary>
        /// Gets or sets the notification_target.
        /// </summary>
        /// <value>The notification target.</value>
        public PushNotificationTarget notification_target { get; set; }
    }

    /// <summary>
    /// Push notification content.
    /// </summary>
    public class PushNotificationContent
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string name { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string title { get; set; }

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        /// <value>The body.</value>
        public string body { get; set; }

        /// <summary>
        /// Gets or sets the custom_data.
        /// </summary>
        /// <value>The custom data.</value>
        public BaseCustomData custom_data { get; set; }
    }

    /// <summary>
    /// Push notification target.
    /// </summary>
    public class PushNotificationTarget
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string type { get; set; }

        /// <summary>
        /// Gets or sets the devices.
        /// </summary>
        /// <value>The devices.</value>
        public List<string> devices { get; set; }
    }

    /// <summary>
    /// Base custom data.
    /// </summary>
    public class BaseCustomData
    {
    }

    /// <summary>
    /// Custom data.
    /// </summary>
    public class CustomData : BaseCustomData
    {
        /// <summary>
        /// Gets or sets the install identifier.
        /// </summary>
        /// <value>The install identifier.</value>
        public Guid? install_id { get; set; }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        /// <value>The name of the device.</value>
        public string device_name { get; set; }
    }
}
