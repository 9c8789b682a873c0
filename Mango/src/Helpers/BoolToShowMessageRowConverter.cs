/*
 * Gives the height of the row that holds a page's HeaderView from the bound IsOffline value: the
 * header alone when online, and the header with its offline banner below it when offline.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class BoolToShowMessageRowConverter : IValueConverter
    {
        #region Constants

        public const double HeaderHeight = 64;

        public const double OfflineMessageHeight = 32;

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool isOffline && isOffline)
            {
                return new GridLength(HeaderHeight + OfflineMessageHeight);
            }

            return new GridLength(HeaderHeight);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
