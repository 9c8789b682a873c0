/*
 * Negates a bool binding value, e.g. to disable a control while IsUpdatingData is true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool boolValue && boolValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
