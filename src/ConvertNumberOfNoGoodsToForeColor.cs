/*
 * Supplies the text brush paired with the no-goods background: the capacity converter's low-band
 * brush on a transparent background, white for non-zero counts.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Welvatro.Forms
{
    public sealed class ConvertNumberOfNoGoodsToForeColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Compared dynamically, so any numeric count type works without a cast.
            dynamic numberOfNoGoods = value;

            if (numberOfNoGoods == 0)
                return new SolidColorBrush(Color.FromRgb(12, 152, 122));
            else
                return new SolidColorBrush(Colors.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
