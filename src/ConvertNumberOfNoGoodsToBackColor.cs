/*
 * Turns a no-goods count into a background brush: transparent for zero, otherwise the same brush
 * as the over-capacity band in ConvertCapacityToColor.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Welvatro.Forms
{
    public sealed class ConvertNumberOfNoGoodsToBackColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Dynamic binding lets int, double or decimal counts all compare against zero; a
            // string would throw RuntimeBinderException.
            dynamic numberOfNoGoods = value;

            if (numberOfNoGoods == 0)
                return new SolidColorBrush(Colors.Transparent);
            else
                return new SolidColorBrush(Color.FromRgb(196, 71, 71));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
