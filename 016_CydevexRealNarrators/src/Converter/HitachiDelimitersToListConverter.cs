/*
 * Turns a HitachiDelimiters flags value into a list of the individual flags it contains. In the
 * other direction it combines a list of flags into their bitwise OR.
 */
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Voices.Hitachi;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Cydevex.RealNarrators.Converter
{
    internal class HitachiDelimitersToListConverter : ValueConverterBase<HitachiDelimiters, IList>
    {
        private static readonly IList<HitachiDelimiters> _values;

        static HitachiDelimitersToListConverter()
        {
            // Cached once per type, because an enum's members cannot change at run time.
            _values = EnumHelper.GetValues<HitachiDelimiters>().ToList();
        }

        public override IList Convert(HitachiDelimiters value, Type targetType, object parameter, CultureInfo culture)
        {
            // None is left out explicitly; if it is zero, HasFlag would report it for every value.
            // For example, A | B yields [A, B] in the order GetValues returns them.
            return _values
                .Where(e => e != HitachiDelimiters.None && value.HasFlag(e))
                .ToList();
        }

        public override HitachiDelimiters ConvertBack(IList value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or empty list maps to None.
            if (value.IsNullOrEmpty())
            {
                return HitachiDelimiters.None;
            }

            // OfType drops items that are not HitachiDelimiters. If none remain, Aggregate without
            // a seed throws InvalidOperationException.
            return value
                .OfType<HitachiDelimiters>()
                .Select(x => x)
                .Aggregate((x, y) => x | y);
        }
    }
}
