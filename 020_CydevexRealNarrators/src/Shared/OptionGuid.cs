/*
 * Holds fixed brace-wrapped GUID strings for each edition tier, with trial and translation
 * variants, and maps a compile option plus a translation flag to one of them. Get only ever
 * returns the non-trial pairs of the four handled tiers; the trial constants are not reached
 * through it. Any option outside those four cases falls back to NoOptionGuid.
 */
namespace Cydevex.RealNarrators.Shared
{
    internal static class OptionGuid
    {
        /// <summary>
        /// Constants come in groups of four per tier (translation trial, trial, translation,
        /// plain), and only the last two of each group are returned by Get below.
        /// </summary>
        public const string PremiumPlusTranslationTrialGuid = "{4DC27B2D-BF07-4F33-AC57-394BCD9A167F}";
        public const string PremiumPlusTrialGuid = "{122CE9C9-DEC7-4D2F-BD47-44564CFD0F74}";
        public const string PremiumPlusTranslationGuid = "{BBDDA6AA-7444-4B3E-B1C4-3FBF6F7732D8}";
        public const string PremiumPlusGuid = "{0B058B17-6CAE-4D25-8FFF-1A13C8D2E915}";

        public const string PremiumTranslationTrialGuid = "{9CF5E66B-7066-40FC-80C7-48850F005E0E}";
        public const string PremiumTrialGuid = "{461A2CDD-3C9C-4B3B-ACE8-70592416EBD4}";
        public const string PremiumTranslationGuid = "{508155C3-3191-4C58-88F9-1A81906FA5D1}";
        public const string PremiumGuid = "{3EED3DC7-4E9D-478F-987E-412BDFD1569D}";

        public const string ExpressTranslationTrialGuid = "{D67C459C-7FC7-47B9-98FF-6F6E01D75CD8}";
        public const string ExpressTrialGuid = "{F804FC28-ADB6-4B6D-9B37-F0F5C42C9CCB}";
        public const string ExpressTranslationGuid = "{1ACC1607-BFCA-4333-858E-C458ABB29D23}";
        public const string ExpressGuid = "{EB02A3EE-9C1D-4204-8779-894E4C4792F4}";

        public const string LightTranslationTrialGuid = "{9B51693F-3CB2-4D0F-84F0-370291C39827}";
        public const string LightTrialGuid = "{B0338EE9-C457-4DFA-AC36-291AAE1EF2CC}";
        public const string LightTranslationGuid = "{B7CCF2E0-2110-46DC-B236-99697A921521}";
        public const string LightGuid = "{F3DC0C92-A77C-47B9-AEB3-3FD453EDEFFD}";

        /// <summary>
        /// Returned by Get for any compile option value that none of the four cases match.
        /// </summary>
        public const string NoOptionGuid = "{395E934C-4CA0-495B-ABB9-6A45570F7698}";

        /// <summary>
        /// Chooses by tier first, then by the flag: for example Premium with enableTranslation true
        /// yields PremiumTranslationGuid, and with false yields PremiumGuid. The default branch
        /// ignores the flag, so an unhandled or undefined enum value yields NoOptionGuid either
        /// way.
        /// </summary>
        public static string Get(CompileOption compileOption, bool enableTranslation)
        {
            switch (compileOption)
            {
                case CompileOption.PremiumPlus:
                    if (enableTranslation)
                    {
                        return PremiumPlusTranslationGuid;
                    }
                    return PremiumPlusGuid;
                case CompileOption.Premium:
                    if (enableTranslation)
                    {
                        return PremiumTranslationGuid;
                    }
                    return PremiumGuid;
                case CompileOption.Express:
                    if (enableTranslation)
                    {
                        return ExpressTranslationGuid;
                    }
                    return ExpressGuid;
                case CompileOption.Light:
                    if (enableTranslation)
                    {
                        return LightTranslationGuid;
                    }
                    return LightGuid;
                default:
                    return NoOptionGuid;
            }
        }
    }
}
