/*
 * Shows a TimeSpan as fractional seconds and turns int or double seconds back into a TimeSpan. Any
 * other value passes through unchanged in both directions.
 */
using System;
using System.Windows.Data;

namespace Cydevex.RealNarrators.Converter
{
    public class TimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is TimeSpan span)
            {
                // TotalSeconds keeps the whole duration, so 90.5 s stays 90.5 rather than the
                // seconds component 30.
                return span.TotalSeconds;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value is int i)
            {
                return TimeSpan.FromSeconds(i);
            }
            if (value is double d)
            {
                return TimeSpan.FromSeconds(d);
            }
            return value;
        }
    }
}
