/*
 * Assigns each voice language a rank number by looking it up in a table of language codes. A
 * shared default table ranks Japanese at -100, English at -90, Chinese and Korean at -80, five
 * European languages at -70 and three Southeast Asian languages at -60. Any language with no
 * matching entry, and a null language, gets 0.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators
{
    public class KnownLanguagePriority
    {
        public static KnownLanguagePriority Default { get; }
        /// <summary>
        /// The dictionary passed to the constructor is stored as is, not copied, so later changes
        /// the caller makes to it show up in Get.
        /// </summary>
        private readonly Dictionary<string, int> _priorities;
        private static readonly Dictionary<string, int> staticPriorities;
        static KnownLanguagePriority()
        {
            staticPriorities = new Dictionary<string, int>();
            staticPriorities.Add("ja", -100);
            staticPriorities.Add("en", -90);
            staticPriorities.Add("zh-Hans", -80);
            staticPriorities.Add("zh-Hant", -80);
            staticPriorities.Add("ko", -80);
            staticPriorities.Add("de", -70);
            staticPriorities.Add("fr", -70);
            staticPriorities.Add("es", -70);
            staticPriorities.Add("pt", -70);
            staticPriorities.Add("it", -70);
            staticPriorities.Add("vi", -60);
            staticPriorities.Add("th", -60);
            staticPriorities.Add("id", -60);
            Default = new KnownLanguagePriority(staticPriorities);
        }

        public KnownLanguagePriority(Dictionary<string, int> priorities)
        {
            _priorities = priorities;
        }

        public int Get(KnownLanguage language)
        {
            if (language == null)
            {
                return 0;
            }
            // Get returns the value of the first entry that the language matches by Is; if several
            // keys match, the dictionary's enumeration order decides which value is returned.
            if (Enumerable.Any(_priorities, x => language.Is(x.Key)))
            {
                return Enumerable.First(_priorities, x => language.Is(x.Key)).Value;
            }
            else
            {
                return 0;
            }
        }
    }
}
