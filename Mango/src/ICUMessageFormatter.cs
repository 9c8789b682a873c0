/*
 * Formats a localized ICU message from a resource key and named values. The profile's selected
 * language picks the resource culture, and AppResources.Culture is used when no language is set.
 * For example, NumberOfTasksCompleted with x=3 and y=5 gives the localized sentence with those
 * counts filled in. Any exception, such as a missing key, is logged to Analytics, and an empty
 * string is returned.
 */
using Jeffijoe.MessageFormat;
using Microsoft.AppCenter.Analytics;
using Mango.Resx;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Mango
{
    static class ICUMessageFormatter
    {
        public static string FormatMessage(string resourceKey, Dictionary<string, object> messageValues)
        {

            try
            {
                var formatter = new MessageFormatter(true, "en");
                String localizedMessage;
                if (AppCtx.Instance?.User?.Profile?.SelectedLanguage?.CultureValue == null)
                {
                    localizedMessage = AppResources.ResourceManager.GetString(resourceKey, AppResources.Culture);
                }
                else
                {
                    localizedMessage = AppResources.ResourceManager.GetString(resourceKey, new CultureInfo(AppCtx.Instance.User.Profile.SelectedLanguage.CultureValue));
                }
                
                return formatter.FormatMessage(localizedMessage, messageValues);
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("FormatMessage exception: " + ex.Message + " - " + ex.InnerException?.Message);
            }
            // This point is reached only after a caught exception.
            return "";
        }

    }
}
