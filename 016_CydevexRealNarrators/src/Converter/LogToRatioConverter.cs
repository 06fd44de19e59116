/*
 * Maps a base-2 exponent to a ratio and back, so 1 becomes 2, -1 becomes 0.5 and 0 becomes 1.
 */
using System;
using System.Globalization;

namespace Cydevex.RealNarrators.Converter
{
    internal class LogToRatioConverter : ValueConverterBase<double, double>
    {
        public override double Convert(double value, Type targetType, object parameter, CultureInfo culture)
        {
            return Math.Pow(2, value);
        }

        public override double ConvertBack(double value, Type targetType, object parameter, CultureInfo culture)
        {
            // A ratio of zero gives -Infinity, and a negative ratio gives NaN.
            return Math.Log(value, 2);
        }
    }
}
