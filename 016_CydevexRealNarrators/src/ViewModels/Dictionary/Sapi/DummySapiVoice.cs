/*
 * Design-time SAPI voice: the voice list the entry window shows in the designer.
 */
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Ms;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.Sapi
{
    internal class DummySapiVoice : MsVoice
    {
        public DummySapiVoice() : base(EngineType.Sapi, "SAPI Voice", KnownLanguage.日本語)
        {
        }
    }
}
