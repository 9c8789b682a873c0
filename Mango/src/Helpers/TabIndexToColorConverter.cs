/*
 * Colors a tab header by comparing the bound selected index with the tab's own index, which is
 * passed as ConverterParameter. A tab whose index matches gets the accent color; every other tab
 * gets black.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class TabIndexToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The parameter is parsed from its string form, so the XAML value "2" works. With
                // the value 2 this returns AppColorAccentLight, and with the value 1 it returns
                // AppColorBlack.
                if (value is int intValue && parameter != null && int.TryParse(parameter.ToString(), out var resultParameter))
                {
                    if (intValue == resultParameter)
                    {
                        return (Color)Application.Current.Resources["AppColorAccentLight"];
                    }

                    return (Color)Application.Current.Resources["AppColorBlack"];
                }

                return (Color)Application.Current.Resources["AppColorBlack"];
            }
            catch
            {
                return (Color)Application.Current.Resources["AppColorBlack"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
