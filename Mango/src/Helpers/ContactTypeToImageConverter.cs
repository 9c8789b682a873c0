/*
 * Maps a ContactType binding value to its Icons glyph: a person for a user, people for a team, and
 * an empty string for anything else.
 */
using System;
using System.Globalization;
using Mango.Assets;
using Mango.Models;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class ContactTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as ContactType?)
            {
                case ContactType.User:
                    return Icons.IconPerson;
                case ContactType.Team:
                    return Icons.IconPeople;
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
