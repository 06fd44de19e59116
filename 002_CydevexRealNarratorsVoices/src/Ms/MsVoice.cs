/*
 * A Microsoft voice (SAPI, Speech Platform or Windows Runtime), known by its name.
 */
namespace Cydevex.RealNarrators.Voices.Ms
{
    /// <summary>
    /// The display name and the id name are the same string, so Is(string) matches only that exact
    /// name, compared case-sensitively.
    /// </summary>
    public class MsVoice : IVoice
    {
        public MsVoice(EngineType engineType, string name, KnownLanguage language)
        {
            EngineType = engineType;
            DisplayName = name;
            IdName = name;
            Language = language;
        }

        public EngineType EngineType { get; }

        public string DisplayName { get; }

        public string IdName { get; }

        public KnownLanguage Language { get; }

        /// <summary>
        /// Microsoft voices have no kind number: Is(int) is always false and GetNumber gives -1, so
        /// a lookup by kind never matches one.
        /// </summary>
        public bool Is(int kind)
        {
            return false;
        }

        public bool Is(string name)
        {
            return name == IdName || name == DisplayName;
        }

        public int GetNumber()
        {
            return -1;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
