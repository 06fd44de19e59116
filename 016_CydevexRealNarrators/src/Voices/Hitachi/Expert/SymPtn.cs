/*
 * The symbolic-reading notation checked on import, in the form the symbolic entry window parses:
 * lines ending in . or ?, phrases split by |, each phrase with an optional wait digit and speed
 * (S) and pitch (P) digits before its words, words split by / and made of the engine's morae
 * (WordViewModel.Elements), each with an optional ' accent. EntryKind and RegisterOption are the
 * kind and option written for symbolic entries in a dictionary file.
 */
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym;

namespace Cydevex.RealNarrators.Voices.Hitachi.Expert
{
    public static class SymPtn
    {
        private static readonly string Word = $"(?:{WordViewModel.MoraPat})+";
        private static readonly string Phrase = $@"\d?(?:[SP]\d)*{Word}(?:/{Word})*";
        private static readonly Regex Sym = new Regex($@"^(?:{Phrase}(?:\|{Phrase})*[.?])*{Phrase}(?:\|{Phrase})*[.?]?$");

        public static bool IsMatch(string sym)
        {
            return !string.IsNullOrEmpty(sym) && Sym.IsMatch(sym);
        }
    }

    public static class EntryKind
    {
        public const int Sym = 0;
    }

    public static class RegisterOption
    {
        public const int None = 0;
    }
}
