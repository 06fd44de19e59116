/*
 * Carries one raw, unchecked import record from a reader to Importer: the source text, the
 * translated text and the language string. Any of them may be null or empty. ToString formats the
 * three for log messages.
 */
namespace Cydevex.RealNarrators.Translation.IO
{
    internal readonly struct ImportingItem
    {
        public readonly string FromName;

        public readonly string ToName;

        public readonly string LanguageName;

        public ImportingItem(string fromName, string toName, string languageName)
        {
            FromName = fromName;
            ToName = toName;
            LanguageName = languageName;
        }

        public override string ToString()
        {
            return $"FromName: {FromName}, ToName: {ToName}, LanguageName: {LanguageName}";
        }
    }
}
