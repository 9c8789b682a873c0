/*
 * Shows a quick task's due date and time (DateTime?) in the app's language; no due date gives an
 * empty string.
 */
using System;
using System.Globalization;
using Mango.Resx;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class DueDateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime due)
            {
                return due.ToString("g", AppResources.Culture ?? culture);
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
