/*
 * Maps a DeviceType binding value to its Icons glyph; anything else gives an empty string.
 */
using System;
using System.Globalization;
using Mango.Assets;
using Mango.Models;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class DeviceTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Casting with as gives null for any value that isn't a DeviceType, such as a boxed
            // int, so that value takes the default case.
            switch (value as DeviceType?)
            {
                case DeviceType.ToiletPaper:
                    return Icons.IconDispenser_roll;
                case DeviceType.Skincare:
                    return Icons.IconDispenser_skincare;
                case DeviceType.HandTowel:
                    return Icons.IconDispenser_hand_towel;
                case DeviceType.Bin:
                    return Icons.IconBin;
                case DeviceType.People:
                    return Icons.IconPeople;
                case DeviceType.Feedback:
                    return Icons.IconFeedback;
                // An empty string gives a blank glyph instead of an error for unmapped types.
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter is for one-way bindings only, and binding a value back throws.
            throw new NotImplementedException();
        }
    }
}
