using System;
using System.Globalization;
using System.Windows.Data;

namespace Welvatro.Forms
{
    /// <summary>
    /// Checks a radio button or menu item when the bound enum holds the value named by the
    /// parameter; checking it sets that value, and unchecking it sets nothing.
    /// </summary>
    public sealed class ConvertEnumToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == (string)parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Enum.Parse(targetType, (string)parameter) : Binding.DoNothing;
        }
    }
}
