/*
 * WPF value converter that maps Collapsed to Visible and every other Visibility to Collapsed, the
 * same way in both directions.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Welvatro.Forms
{
    public sealed class InvertVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden counts as shown here and becomes Collapsed, so a round trip does not restore
            // it.
            return ((Visibility)value == Visibility.Collapsed) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((Visibility)value == Visibility.Collapsed) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
