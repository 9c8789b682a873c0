/*
 * Holds message texts that logging code looks for inside error and exception messages, to decide
 * whether a failure is reported as a warning rather than an error.
 */
namespace Mango.Utils
{
    public static class ErrorCodes
    {
        public static string USER_END_SESSION = "user ended the session";
        public static string NO_NETWORK_CONNECTION = "No network connection";
        public static string ERROR_LOADING_DISCOVERY_DOCUMENT = "Error loading discovery document";
        public static string HOST_UNKNOWN = "No such host is known";
        /// <summary>
        /// Appears in both of LogUtil's lists, so this text is a warning whether it comes as a
        /// GraphQL error or inside an exception message.
        /// </summary>
        public static string THREAD_HIERARCHY_TOUCH_VIEW = "Only the original thread that created a view hierarchy can touch its views.";
        public static string NOT_AUTHORIZED = "You are not authorized to run this";
        public static string USER_NO_ACCESS_TO_RESOURCE = "The logged in user does not have access to this resource";
        public static string OPERATION_CANCELED = "The operation was canceled";
        public static string UIKIT_ERROR = "UIKit Consistency error";
    }
}
