/*
 * Colors a quick task's due date: red once it has passed, dark gray otherwise (also when there is
 * no due date).
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class PastDueDateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime due && due < DateTime.Now)
            {
                return (Color)Application.Current.Resources["AppColorStatusRed"];
            }

            return (Color)Application.Current.Resources["AppColorDarkGray"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
