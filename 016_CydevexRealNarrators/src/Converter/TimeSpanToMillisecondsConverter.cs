/*
 * Converts a TimeSpan to total milliseconds and back. The static overloads give the same
 * conversion without a binding, and the binding overrides just call them.
 */
using System;
using System.Globalization;

namespace Cydevex.RealNarrators.Converter
{
    internal class TimeSpanToMillisecondsConverter : ValueConverterBase<TimeSpan, double>
    {
        public override TimeSpan ConvertBack(double value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack(value);
        }

        public override double Convert(TimeSpan value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value);
        }

        public static double Convert(TimeSpan timeSpan)
        {
            return timeSpan.TotalMilliseconds;
        }

        public static TimeSpan ConvertBack(double value)
        {
            // The inverse of Convert. For example, 1500 gives a span of 1.5 seconds.
            return TimeSpan.FromMilliseconds(value);
        }
    }
}
