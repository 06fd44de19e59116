/*
 * Compares languages by priority for sorting, and tests them for equality with the same
 * parent-chain matching KnownLanguage uses.
 */
using System.Collections.Generic;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators
{
    public class KnownLanguageComparer : IComparer<KnownLanguage>, IEqualityComparer<KnownLanguage>
    {
        static KnownLanguageComparer()
        {
            // Shared instance built on KnownLanguagePriority.Default.
            Default = new KnownLanguageComparer(KnownLanguagePriority.Default);
        }

        private readonly KnownLanguagePriority _languagePriority;

        public static KnownLanguageComparer Default { get; }

        public KnownLanguageComparer(KnownLanguagePriority languagePriority)
        {
            _languagePriority = languagePriority;
        }

        /// <summary>
        /// Orders by priority value alone, so two languages with equal priority compare as 0.
        /// </summary>
        public int Compare(KnownLanguage x, KnownLanguage y)
        {
            int a = _languagePriority.Get(x);
            int b = _languagePriority.Get(y);
            return Comparer<int>.Default.Compare(a, b);
        }

        public bool Equals(KnownLanguage x, KnownLanguage y)
        {
            // Unlike ==, two nulls compare unequal here.
            if (x is null) return false;
            if (y is null) return false;

            if (ReferenceEquals(x, y)) return true;
            if (x.Is(y.Culture)) return true;
            if (y.Is(x.Culture)) return true;

            return false;
        }

        public int GetHashCode(KnownLanguage obj)
        {
            // Hashes the root culture, as KnownLanguage.GetHashCode does.
            return obj.GetHashCode();
        }
    }
}
