/*
 * Maps a numeric capacity ratio to a fill brush in three bands, for one-way WPF bindings; the
 * upper and lower brushes match those used by the no-goods converters.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Welvatro.Forms
{
    public sealed class ConvertCapacityToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxes directly, so the bound value must be a boxed double; an int or null throws
            // here.
            double capacity = (double)value;

            // Example: 0.95 goes to the second band, while 1.2, negative values and NaN fail both
            // tests and fall to the last brush.
            if (((capacity >= 0) && ((capacity <= 0.9))))
                return new SolidColorBrush(Color.FromRgb(12, 152, 122));
            else if (((capacity > 0.9) && (capacity <= 1)))
                return new SolidColorBrush(Color.FromRgb(251, 177, 96));
            else
                return new SolidColorBrush(Color.FromRgb(196, 71, 71));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
