/*
 * Holds compile-time edition settings and feature switches, and maps an edition plus a translation
 * flag to one of the identifier strings in OptionGuid. Check parses a given identifier and throws
 * ArgumentException unless it equals the one for the configured edition. GetName builds a display
 * name from the edition. The switch and check methods are marked NoInlining and NoOptimization, so
 * each stays a real method call rather than being inlined.
 */
using System;
using System.Runtime.CompilerServices;

namespace Cydevex.RealNarrators.Shared
{
    static class CompileConstans
    {
        public const CompileOption Option = CompileOption.Light;
        public const HitachiV4VoiceOption V4VoiceOption = HitachiV4VoiceOption.None;
        public const HitachiV3VoiceOption V3VoiceOption = HitachiV3VoiceOption.Use2;
        public const bool EnableTranslation = false;
        public const bool IsTrial = false;

        public const bool IsRockey = false;

        /// <summary>
        /// Equals OptionGuid.Get(Option, EnableTranslation) for the values set here, since the
        /// edition is Light and translation is off; Check compares against it.
        /// </summary>
        public const String Guid = OptionGuid.LightGuid;

        /// <summary>
        /// Video saving stays enabled; the two methods below disable PPSX and audio saving.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static bool DisableVideoSaving()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static bool DisablePpsxSaving()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static bool DisableAudioSaving()
        {
            return true;
        }

        /// <summary>
        /// Returns EnableTranslation, which is false here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static bool IsTranslationEnabled()
        {
            return (EnableTranslation);
        }

        /// <summary>
        /// new Guid throws FormatException for a malformed string before any comparison. Parsing
        /// both sides lets different spellings of the same GUID, such as with or without braces,
        /// compare equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static void Check(String guid)
        {
            Guid guid1 = new Guid(guid);
            Guid guid2 = new Guid(Guid);
            if (!guid2.Equals(guid1))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Same check for a value that is already parsed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static void Check(Guid guid)
        {
            Guid guid1 = new Guid(Guid);
            if (!guid1.Equals(guid))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// suffix and translation are empty, so the result is the fixed prefix followed by the
        /// edition name, ending in Light for the current Option.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static string GetName()
        {
            string suffix = "";
            string translation = "";
            return String.Format("RealNarrators3 {0}{1}{2}",
                Option.ToString(),
                (suffix != "") ? "_" + suffix : "",
                translation);
        }
    }

    /// <summary>
    /// Identifier strings for each edition, with trial and translation variants, plus one for no
    /// option.
    /// </summary>
    static class OptionGuid
    {
        public const String PremiumPlusTranslationTrialGuid = "{4DC27B2D-BF07-4F33-AC57-394BCD9A167F}";
        public const String PremiumPlusTrialGuid = "{122CE9C9-DEC7-4D2F-BD47-44564CFD0F74}";
        public const String PremiumPlusTranslationGuid = "{BBDDA6AA-7444-4B3E-B1C4-3FBF6F7732D8}";
        public const String PremiumPlusGuid = "{0B058B17-6CAE-4D25-8FFF-1A13C8D2E915}";
        public const String PremiumTranslationTrialGuid = "{9CF5E66B-7066-40FC-80C7-48850F005E0E}";
        public const String PremiumTrialGuid = "{461A2CDD-3C9C-4B3B-ACE8-70592416EBD4}";
        public const String PremiumTranslationGuid = "{508155C3-3191-4C58-88F9-1A81906FA5D1}";
        public const String PremiumGuid = "{3EED3DC7-4E9D-478F-987E-412BDFD1569D}";
        public const String ExpressTranslationTrialGuid = "{D67C459C-7FC7-47B9-98FF-6F6E01D75CD8}";
        public const String ExpressTrialGuid = "{F804FC28-ADB6-4B6D-9B37-F0F5C42C9CCB}";
        public const String ExpressTranslationGuid = "{1ACC1607-BFCA-4333-858E-C458ABB29D23}";
        public const String ExpressGuid = "{EB02A3EE-9C1D-4204-8779-894E4C4792F4}";

        public const String LightTranslationTrialGuid = "{9B51693F-3CB2-4D0F-84F0-370291C39827}";
        public const String LightTrialGuid = "{B0338EE9-C457-4DFA-AC36-291AAE1EF2CC}";
        public const String LightTranslationGuid = "{B7CCF2E0-2110-46DC-B236-99697A921521}";
        public const String LightGuid = "{F3DC0C92-A77C-47B9-AEB3-3FD453EDEFFD}";
        public const String NoOptionGuid = "{395E934C-4CA0-495B-ABB9-6A45570F7698}";

        /// <summary>
        /// Returns one of four non-trial values for each translation flag; an unlisted edition
        /// falls through to NoOptionGuid. Trial identifiers are never returned here.
        /// </summary>
        public static String Get(CompileOption compileOption, bool enableTranslation)
        {
            if (enableTranslation)
            {
                switch (compileOption)
                {
                    case CompileOption.PremiumPlus:
                        return PremiumPlusTranslationGuid;
                    case CompileOption.Premium:
                        return PremiumTranslationGuid;
                    case CompileOption.Express:
                        return ExpressTranslationGuid;
                    case CompileOption.Light:
                        return LightTranslationGuid;
                }
            }
            else
            {
                switch (compileOption)
                {
                    case CompileOption.PremiumPlus:
                        return PremiumPlusGuid;
                    case CompileOption.Premium:
                        return PremiumGuid;
                    case CompileOption.Express:
                        return ExpressGuid;
                    case CompileOption.Light:
                        return LightGuid;
                }
            }
            return NoOptionGuid;
        }
    }
}
