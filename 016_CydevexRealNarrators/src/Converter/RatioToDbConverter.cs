/*
 * Converts an amplitude ratio to decibels for display and decibels back to a ratio, passing both
 * directions to VolumeUtility.
 */
using Cydevex.RealNarrators.Audio.Utility;
using System;
using System.Globalization;

namespace Cydevex.RealNarrators.Converter
{
    internal class RatioToDbConverter : ValueConverterBase<float, float>
    {
        public override float Convert(float value, Type targetType, object parameter, CultureInfo culture)
        {
            return VolumeUtility.AmplitudeToDb(value);
        }

        public override float ConvertBack(float value, Type targetType, object parameter, CultureInfo culture)
        {
            return VolumeUtility.DbToAmplitude(value);
        }
    }
}
