/*
 * Shows an element only while the bound count is above zero, e.g. a tab's count badge.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class GreaterThanZeroToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int count && count > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
