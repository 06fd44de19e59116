/*
 * Scales a float fraction to a double percentage, so 0.25f becomes 25, and divides a double by 100
 * back into a float. Other types pass through unchanged.
 */
using System;
using System.Windows.Data;

namespace Cydevex.RealNarrators.Converter
{
    public class TransparencyValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is float f)
            {
                // The d suffix makes the product a double, which is the type ConvertBack accepts.
                return f * 100d;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double accel)
            {
                return (float)(accel / 100);
            }
            return value;
        }
    }
}
