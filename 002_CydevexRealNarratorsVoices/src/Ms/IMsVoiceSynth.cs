/*
 * Describes a disposable synthesizer that lists its voices, synthesizes text asynchronously with
 * the given settings, and can apply settings on their own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Voices.Ms
{
    /// <summary>
    /// 全てのMicrosoftVoice系音声合成系の抽象インタフェースを表します
    /// </summary>
    public interface IMsVoiceSynth : IDisposable
    {
        IReadOnlyCollection<IVoice> Voices { get; }
        Task<SynthesizedData> Synthesize(string text, IMsVoiceSettings voiceSettings);
        void UpdateSetting(IMsVoiceSettings voiceSettings);
    }
}
