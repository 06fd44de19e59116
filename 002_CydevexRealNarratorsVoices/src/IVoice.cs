/*
 * A voice that can read text: Hitachi voices (by kind number) and Microsoft voices (by name).
 */
namespace Cydevex.RealNarrators.Voices
{
    public interface IVoice
    {
        EngineType EngineType { get; }

        string DisplayName { get; }

        string IdName { get; }

        KnownLanguage Language { get; }

        bool Is(int kind);

        bool Is(string name);

        int GetNumber();
    }
}
