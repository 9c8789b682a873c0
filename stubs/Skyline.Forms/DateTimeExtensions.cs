// Stand-in for Skyline.Forms date extensions (IsInCurrentWeek).
using System;
using System.Globalization;

namespace Skyline.Forms
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// True when date falls in the week (starting on the current culture's first day of the week) that holds now.
        /// </summary>
        public static bool IsInCurrentWeek(this DateTime date, DateTime now)
        {
            var daysSinceWeekStart = ((int)now.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
            var weekStart = now.Date.AddDays(-daysSinceWeekStart);
            return date >= weekStart && date < weekStart.AddDays(7);
        }
    }
}
