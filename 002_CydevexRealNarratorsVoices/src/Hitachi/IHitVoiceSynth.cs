/*
 * The Hitachi speech synthesiser as the rest of the program sees it.
 */
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public interface IHitVoiceSynth
    {
        IVoice[] Voices { get; }

        string MakeSym(string str);

        Task<SynthesizedData> SynthesizeText(string str, IHitachiSetting setting);

        Task<SynthesizedData> SynthesizeSymbol(string sym, IHitachiSetting setting);

        IVoice GetVoice(int kind);
    }
}
