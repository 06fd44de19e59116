/*
 * A Hitachi narrator: the kind number the engine takes, the engine version and the data file the
 * narrator needs in the engine's data directory. Hitachi voices read Japanese.
 */
namespace Cydevex.RealNarrators.Voices
{
    public class HitachiVoice : IVoice
    {
        public HitachiVoice(int kind, EngineType engineType, string fileName, string displayName)
        {
            Kind = kind;
            EngineType = engineType;
            FileName = fileName;
            DisplayName = displayName;
        }

        public int Kind { get; }

        public EngineType EngineType { get; }

        public string FileName { get; }

        public string DisplayName { get; }

        public string IdName => Kind.ToString();

        public KnownLanguage Language => KnownLanguage.日本語;

        public bool Is(int kind)
        {
            return Kind == kind;
        }

        public bool Is(string name)
        {
            return name == DisplayName || name == IdName;
        }

        public int GetNumber()
        {
            return Kind;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
