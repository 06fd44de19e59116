/*
 * Supplies GUID values tied to build options. GetAll reflects over the OptionGuid type's constant
 * string fields and parses each one into a Guid paired with its field name. Get maps a
 * CompileOption and a translation flag to one fixed GUID string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cydevex.RealNarrators.Shared;

namespace Cydevex.RealNarrators.Builds
{
    internal static class OptionGuidHelper
    {
        /// <summary>
        /// Only const string fields qualify, because IsLiteral excludes static readonly fields. The
        /// Guid constructor throws FormatException for any constant that is not a valid GUID.
        /// Parsing happens only when the result is enumerated.
        /// </summary>
        public static IEnumerable<(string name, System.Guid guit)> GetAll()
        {
            return typeof(OptionGuid)
                .GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(fi => fi.IsLiteral)
                .Where(fi => fi.FieldType == typeof(string))
                .Select(fi => (fi.Name, new System.Guid((string)fi.GetValue(null))));
        }

        /// <summary>
        /// Each of the four named options has one string with translation and a different one
        /// without. Any other CompileOption value gets a single shared string, whatever
        /// enableTranslation is.
        /// </summary>
        public static string Get(CompileOption compileOption, bool enableTranslation)
        {
            switch (compileOption)
            {
                case CompileOption.PremiumPlus:
                    if (enableTranslation) { return "{BBDDA6AA-7444-4B3E-B1C4-3FBF6F7732D8}"; }
                    else { return "{0B058B17-6CAE-4D25-8FFF-1A13C8D2E915}"; }
                case CompileOption.Premium:
                    if (enableTranslation) { return "{508155C3-3191-4C58-88F9-1A81906FA5D1}"; }
                    else { return "{3EED3DC7-4E9D-478F-987E-412BDFD1569D}"; }
                case CompileOption.Express:
                    if (enableTranslation) { return "{1ACC1607-BFCA-4333-858E-C458ABB29D23}"; }
                    else { return "{EB02A3EE-9C1D-4204-8779-894E4C4792F4}"; }
                case CompileOption.Light:
                    if (enableTranslation) { return "{B7CCF2E0-2110-46DC-B236-99697A921521}"; }
                    else { return "{F3DC0C92-A77C-47B9-AEB3-3FD453EDEFFD}"; }
                default:
                    return "{395E934C-4CA0-495B-ABB9-6A45570F7698}";
            }    
        }
    }
}
