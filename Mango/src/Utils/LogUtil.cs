/*
 * Sends GraphQL errors and exceptions to the console and to App Center Analytics events. Known
 * message texts are labelled as warnings, and everything else as errors. Matched cases go through
 * a private helper that writes one text to both outputs. Exceptions that match nothing are written
 * directly, with an "Exception:" prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Mango.Extensions;
using GraphQL.Common.Response;

namespace Mango.Utils
{
    public static class LogUtil
    {
        /// <summary>
        /// Texts that turn a GraphQL error batch into a warning. The check is done by the Contains
        /// extension from Mango.Extensions.
        /// </summary>
        private static List<string> ValidationErrors = new List<string> { ErrorCodes.ERROR_LOADING_DISCOVERY_DOCUMENT, ErrorCodes.HOST_UNKNOWN, ErrorCodes.NO_NETWORK_CONNECTION, ErrorCodes.THREAD_HIERARCHY_TOUCH_VIEW, ErrorCodes.NOT_AUTHORIZED, ErrorCodes.USER_NO_ACCESS_TO_RESOURCE };
        private static List<string> ValidExceptions = new List<string>{
                ErrorCodes.OPERATION_CANCELED,
                ErrorCodes.THREAD_HIERARCHY_TOUCH_VIEW,
                ErrorCodes.UIKIT_ERROR,
            };
        public static void Log(GraphQLError[] errors, string className)
        {
            if (errors != null)
            {
                // A null array logs nothing. Otherwise the whole batch gets one label, built from
                // the combined message that GetErrorMessage returns.
                if (errors.Contains(ValidationErrors))
                {
                    Log(errors.GetErrorMessage(), className, "Warning");
                }
                else
                {
                    Log(errors.GetErrorMessage(), className, "Error");
                }
            }
        }
        public static void Log(Exception ex, string className)
        {
            // A substring match, so a message such as "Task: The operation was canceled." matches
            // OPERATION_CANCELED and is logged as "Warning".
            if (ValidExceptions.Any(x => ex.Message.Contains(x)))
            {
                Log(ex.Message, className, "Warning");

            }
            else
            {
                System.Console.WriteLine("Exception: " + className + " - " + ex.Message);
                Analytics.TrackEvent("Exception: " + className + " - " + ex.Message);
            }
        }
        static void Log(string message, string className, string type)
        {
            // Output looks like "Warning:", then a newline, then "ClassName - message". The same
            // text is also used as the Analytics event name.
            System.Console.WriteLine(type + ":" + Environment.NewLine + className + " - " + message);
            Analytics.TrackEvent(type + ":" + Environment.NewLine + className + " - " + message);
        }
    }
}
