/*
 * Turns a StatusColorType binding value into a Color for XAML: gray and the three status shades
 * come from the app's resource dictionary, and everything else falls back to Transparent.
 */
using System;
using System.Globalization;
using Mango.Models;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class StatusTypeToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The as-cast gives null when the value is null or is not a boxed StatusColorType,
                // and null falls to the default branch.
                switch (value as StatusColorType?)
                {
                    case StatusColorType.Normal:
                        // A missing resource key or a non-Color entry throws, and the catch below
                        // turns that into Transparent as well.
                        return (Color)Application.Current.Resources["AppColorMediumGray"];
                    case StatusColorType.Green:
                        return (Color)Application.Current.Resources["AppColorStatusGreen"];
                    case StatusColorType.Yellow:
                        return (Color)Application.Current.Resources["AppColorStatusYellow"];
                    case StatusColorType.Red:
                        return (Color)Application.Current.Resources["AppColorStatusRed"];
                    case StatusColorType.None:
                        return Color.Transparent;
                    default:
                        return Color.Transparent;
                }
            }
            catch
            {
                return Color.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
