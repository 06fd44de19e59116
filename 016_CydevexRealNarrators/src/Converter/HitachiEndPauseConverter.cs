/*
 * Shows an end-pause integer as seconds text, in one direction only.
 */
using System;
using System.Globalization;
using Cydevex.RealNarrators.Voices.Hitachi;

namespace Cydevex.RealNarrators.Converter
{
    internal class HitachiEndPauseConverter : ValueConverterBase<int, string>
    {
        public override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            // Formats only the seconds component, a dot and truncated tenths. For example, 1.25 s
            // shows as "1.2", and whole minutes are not shown.
            return HitachiEndPause.ToSpan(value).ToString(@"s\.f");
        }

        public override int ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any two-way binding fails at this point when it writes a value back.
            throw new NotSupportedException();
        }
    }
}
