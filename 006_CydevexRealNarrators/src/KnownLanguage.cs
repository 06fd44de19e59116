/*
 * Builds, once, a sorted read-only list of spoken languages from the platform's neutral cultures,
 * and resolves cultures, codes and names to entries of that list. Matching walks up a culture's
 * parent chain, so a specific culture such as en-US resolves to the neutral en entry, while
 * Chinese is kept split into zh-Hans and zh-Hant. Equality, the == operators and
 * KnownLanguageComparer all rest on that same parent-chain test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NLog;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators
{
    public sealed class KnownLanguage : IEquatable<KnownLanguage>
    {
        private static readonly ILogger _logger;

        /// <summary>
        /// Private, so instances come only from CreateLanguage.
        /// </summary>
        private KnownLanguage(CultureInfo culture, bool pinyinSupported)
        {
            DisplayName     = culture.DisplayName;
            Name            = culture.Name;
            Culture         = culture;
            PinyinSupported = pinyinSupported;
        }

        public string        DisplayName     { get; }
        public string        Name            { get; }
        public CultureInfo   Culture         { get; }
        public bool          PinyinSupported { get; }

        /// <summary>
        /// True if this entry's culture is otherCulture or one of its ancestors. For en-US the walk
        /// checks en-US, then en, and it stops at the invariant culture or at zh, so a shared zh
        /// parent never links zh-Hans and zh-Hant.
        /// </summary>
        public bool Is(CultureInfo otherCulture)
        {
            var curCulture = otherCulture;
            while (true)
            {
                if (string.IsNullOrWhiteSpace(curCulture?.Name)) break;
                if (string.Equals(curCulture.Name, "zh", StringComparison.InvariantCultureIgnoreCase)) break;

                if (Equals(Culture, curCulture)) return true;
                curCulture = curCulture.Parent;
           }

            return false;
        }

        /// <summary>
        /// Accepts the display name, the culture name or either ISO code, ignoring case; for an en
        /// entry, both "en" and "eng" match.
        /// </summary>
        public bool Is(string language)
        {
            if (string.Equals(DisplayName, language, StringComparison.InvariantCultureIgnoreCase)) return true;

            if (string.Equals(Culture.Name, language, StringComparison.InvariantCultureIgnoreCase)) return true;

            if (string.Equals(Culture.ThreeLetterISOLanguageName, language, StringComparison.InvariantCultureIgnoreCase)) return true;

            if (string.Equals(Culture.TwoLetterISOLanguageName, language, StringComparison.InvariantCultureIgnoreCase)) return true;

            return false;
        }

        /// <summary>
        /// Static object.Equals handles nulls and then calls the overridden Equals.
        /// </summary>
        public static bool operator ==(KnownLanguage left, KnownLanguage right) => Equals(left, right);

        public static bool operator !=(KnownLanguage left, KnownLanguage right) => !Equals(left, right);

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is KnownLanguage knownLanguage && Equals(knownLanguage);
        }

        static KnownLanguage()
        {
            _logger = LogManager.GetCurrentClassLogger();
            // Cultures with blank names, and Chinese cultures other than zh-Hans and zh-Hant, are
            // dropped; the rest are ordered by priority, then by two-letter code, then longest
            // name first. KnownLanguages is still null while this runs, so CreateLanguage wraps
            // each culture in a new entry.
            KnownLanguages = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .Where(c => !c.Name.IsNullOrWhiteSpace())
                .Where(IgnoreChineseCultureInfo)
                .Select(CreateLanguage)
                .Where(x => x != null)
                .OrderBy(x => KnownLanguagePriority.Default.Get(x))
                .ThenBy(x => x.Culture.TwoLetterISOLanguageName)
                .ThenByDescending(x => x.Culture.Name.Length)
                .ToList()
                .AsReadOnly();
            日本語 = KnownLanguages.GetByCode("ja");
            英語  = KnownLanguages.GetByCode("en");
        }

        public static IReadOnlyList<KnownLanguage> KnownLanguages { get; }
        public static KnownLanguage 日本語 { get; }

        public static KnownLanguage 英語 { get; }

        /// <summary>
        /// A null culture or any exception yields a new invariant entry. Once the list exists, the
        /// first listed entry that matches is returned, so en-GB gives the shared en instance; only
        /// unmatched cultures get a new entry.
        /// </summary>
        public static KnownLanguage CreateLanguage(CultureInfo cultureInfo)
        {
            try
            {
                if (cultureInfo == null)
                {
                    _logger.Info("culture == null.");
                    return new KnownLanguage(CultureInfo.InvariantCulture, false);
                }

                if (KnownLanguages != null)
                    foreach (var knownLanguage in KnownLanguages.Where(x => x.Is(cultureInfo)))
                        return knownLanguage;

                return new KnownLanguage( cultureInfo, false);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new KnownLanguage(CultureInfo.InvariantCulture, false);
            }
        }

        public static KnownLanguage FromCode(string code)
        {
            return KnownLanguages.GetByCode(code);
        }

        public override int GetHashCode()
        {
            var root = Culture;
            while (!string.IsNullOrWhiteSpace(root.Parent?.Name)
                   && !string.Equals(root.Parent.Name, "zh", StringComparison.InvariantCultureIgnoreCase))
                root = root.Parent;
            return StringComparer.OrdinalIgnoreCase.GetHashCode(root.Name);
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Equal when either culture is the other or one of its ancestors; the test runs both ways
        /// so the result does not depend on argument order.
        /// </summary>
        public bool Equals(KnownLanguage other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (Is(other.Culture)) return true;
            if (other.Is(Culture)) return true;

            return false;
        }

        /// <summary>
        /// Filter for the static list, where true keeps a culture: Chinese neutral cultures other
        /// than zh-Hans and zh-Hant, including plain zh, are dropped.
        /// </summary>
        private static bool IgnoreChineseCultureInfo(CultureInfo arg)
        {
            if (string.Equals(arg.TwoLetterISOLanguageName,"zh",StringComparison.InvariantCultureIgnoreCase))
            {
                if (arg.Name.Equals("zh-Hans",StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                else if (arg.Name.Equals("zh-Hant", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
    }
}
