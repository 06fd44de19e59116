/*
 * The pieces a text is cut into before Hitachi synthesis: plain text, a phonetic symbol string
 * from the symbol dictionary, or a muted word. Original is the text the piece came from.
 */
using System.Collections.Generic;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public interface IHitachiSourceGenerater
    {
        IEnumerable<IHitachiSource> Get(string text);

        IEnumerable<IHitachiSource> GetSym(string sym);
    }

    public interface IHitachiSource
    {
        string Original { get; }
    }

    public class HitachiTextSource : IHitachiSource
    {
        public HitachiTextSource(string original, string text)
        {
            Original = original;
            Text = text;
        }

        public string Original { get; }

        public string Text { get; }
    }

    public class HitachiSymSource : IHitachiSource
    {
        public HitachiSymSource(string original, string sym)
        {
            Original = original;
            Sym = sym;
        }

        public string Original { get; }

        public string Sym { get; }
    }

    public class HitachiMuteSource : IHitachiSource
    {
        public HitachiMuteSource(string original)
        {
            Original = original;
        }

        public string Original { get; }
    }
}
