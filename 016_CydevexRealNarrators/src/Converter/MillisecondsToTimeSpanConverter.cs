/*
 * Converts a millisecond count to a TimeSpan and back. For example, 1500 becomes 1.5 seconds.
 */
using System;
using System.Globalization;

namespace Cydevex.RealNarrators.Converter
{
    internal class MillisecondsToTimeSpanConverter : ValueConverterBase<double, TimeSpan>
    {
        public override TimeSpan Convert(double value, Type targetType, object parameter, CultureInfo culture)
        {
            // TimeSpan.FromMilliseconds throws for NaN or for values beyond TimeSpan's range.
            return TimeSpan.FromMilliseconds(value);
        }

        public override double ConvertBack(TimeSpan value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.TotalMilliseconds;
        }
    }
}
