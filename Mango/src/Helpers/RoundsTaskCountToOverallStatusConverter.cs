/*
 * Sums up a RoundsTaskCount as text: how many of the tasks are completed and, when any are, how
 * many were skipped (the ICU patterns NumberOfTasksCompleted and NumberOfSkippedTasks).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Mango.Models;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class RoundsTaskCountToOverallStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is RoundsTaskCount taskCount))
            {
                return string.Empty;
            }

            var text = ICUMessageFormatter.FormatMessage("NumberOfTasksCompleted", new Dictionary<string, object>() { { "x", taskCount.Completed }, { "y", taskCount.Total } });
            if (taskCount.Skipped > 0)
            {
                text += " · ";
                text += ICUMessageFormatter.FormatMessage("NumberOfSkippedTasks", new Dictionary<string, object>() { { "x", taskCount.Skipped } });
            }
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
