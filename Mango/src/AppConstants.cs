/*
 * Holds string names for the notification channel and the keys read from a push payload.
 */
using Mango.Models;
using Skyline.Forms;
using Newtonsoft.Json;

namespace Mango
{
    public class AppConstants
    {
        public AppConstants()
        {
        }

        public static string NotificationChannelName = "ManGONotifyChannel";
        public static string MessageKey = "message";
        public static string PageKey = "page";
        public static string APSKey = "aps";
    }
}
