using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Cydevex.RealNarrators.Converter
{
    /// <summary>
    /// Base class for value converters.
    /// </summary>
    /// <typeparam name="TFrom">The type to convert from.</typeparam>
    /// <typeparam name="TTo">The type to convert to.</typeparam>
    public abstract class ValueConverterBase<TFrom, TTo> : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TFrom t)
            {
                return Convert(t, targetType, parameter, culture);
            }
            else if (value is IEnumerable<TFrom> enumerable)
            {
                return enumerable.Select(t => Convert(t, targetType, parameter, culture));
            }

            return null;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns>The converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TTo u)
            {
                return ConvertBack(u, targetType, parameter, culture);
            }
            else if (value is IEnumerable<TTo> enumerable)
            {
                return enumerable.Select(u => ConvertBack(u, targetType, parameter, culture));
            }

            return null;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns>The converted value.</returns>
        public abstract TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns>The converted value.</returns>
        public abstract TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture);
    }
}
