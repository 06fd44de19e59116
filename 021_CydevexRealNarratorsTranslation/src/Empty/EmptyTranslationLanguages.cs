/*
 * The language list used when translation is switched off: never available, always empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Translation.Empty
{
    public class EmptyTranslationLanguages : ITranslationLanguages
    {
        /// <summary>
        /// Add and remove are empty, so no handler is ever kept and no change notice can fire;
        /// nothing here changes anyway.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

        public bool Available => false;

        public string Error => null;

        public bool Refreshing => false;

        /// <summary>
        /// One list per instance with no items, so callers get a Count of 0 rather than null.
        /// </summary>
        public IReadOnlyList<TranslationLanguage> LanguageList { get; } = new List<TranslationLanguage>();

        public bool Refresh()
        {
            return false;
        }

        /// <summary>
        /// Completes at once with false, matching Refresh, so awaiting it never waits.
        /// </summary>
        public Task<bool> RefreshAsync()
        {
            return Task.FromResult(false);
        }
    }
}
