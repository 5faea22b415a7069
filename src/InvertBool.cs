/*
 * WPF value converter that negates a bool in both directions, so a binding can show the opposite
 * of a flag.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Welvatro.Forms
{
    public sealed class InvertBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value makes the cast throw.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
