/*
 * Shows a plan's time span as "start - end": the time it started (or, before that, the earliest
 * scheduled start) and the time it was completed (or, before that, the latest scheduled end).
 * Times are shown as the rest of the app shows them ("h:mm tt"); a missing side is left out.
 */
using System;
using System.Globalization;
using System.Linq;
using Mango.Models;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class PlanToTimeDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Plan plan))
            {
                return string.Empty;
            }

            var start = plan.StartedAt?.TimeOfDay ?? plan.RoundSchedules?.Min(x => x.StartTime);
            var end = plan.CompletedAt?.TimeOfDay ?? plan.RoundSchedules?.Max(x => x.EndTime);

            var startText = start.HasValue ? DateTime.Today.Add(start.Value).ToString("h:mm tt") : null;
            var endText = end.HasValue ? DateTime.Today.Add(end.Value).ToString("h:mm tt") : null;

            if (startText != null && endText != null)
            {
                return $"{startText} - {endText}";
            }

            return startText ?? endText ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
