/*
 * Turns HitVoiceHinshi values, or their int equivalents, into display strings for WPF bindings,
 * and parses strings back.
 */
using System;
using System.Windows.Data;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;

namespace Cydevex.RealNarrators.Converter
{
    internal class HinshiConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is HitVoiceHinshi hinshi)
            {
                return hinshi.AsString();
            }
            // A bound int is treated as the enum's underlying value, so for example 0 formats the
            // same as (HitVoiceHinshi)0.
            if (value is int index)
            {
                return ((HitVoiceHinshi)index).AsString();
            }
            // Anything else, including null, shows as an empty string.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string v)
            {
                return HitVoiceHinshiExtension.Parse(v);
            }
            // Non-string input returns a boxed int 0, not a HitVoiceHinshi.
            return 0;
        }
    }
}
