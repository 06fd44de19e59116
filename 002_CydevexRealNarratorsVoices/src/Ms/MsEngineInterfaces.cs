/*
 * The voice lists and synthesisers of the two Microsoft engines that come as separate plug-in
 * assemblies (Speech Platform and Windows Runtime); the program loads them when installed and uses
 * the Empty implementations otherwise.
 */
namespace Cydevex.RealNarrators.Voices.Ms
{
    public interface IMsspVoices : IMsVoices
    {
    }

    public interface IMsspVoiceSynth : IMsVoiceSynth
    {
    }

    public interface IWrtVoices : IMsVoices
    {
    }

    public interface IWrtVoiceSynth : IMsVoiceSynth
    {
    }
}
