/*
 * The Hitachi engine tags: <VKn> changes the narrator (n is the narrator's kind number) and the
 * one-digit tags <VSn> speed, <VPn> pitch, <VVn> volume, <VEn> emotion, <VFn> effect,
 * <VIn> intonation, <VUn> unvoicing, <VLn> end pause and <VNn> nasal sounds.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.Tags
{
    public class TagVK : VoiceTag
    {
        private readonly IReadOnlyList<IVoice> _voices;

        public TagVK(IReadOnlyList<IVoice> voices)
            : base("VK", TagType.Hitachi, Alternation(voices.Select(v => v.GetNumber().ToString()), "[0-9]+"), "話者 (VK)",
                "日立の話者を切り替えます", voices.Select(v => new VoiceTagValue(v.GetNumber().ToString(), v.DisplayName)).ToList())
        {
            _voices = voices;
        }

        /// <summary>
        /// Null when no narrator has that kind.
        /// </summary>
        public IVoice GetVoice(int kind)
        {
            return _voices.FirstOrDefault(v => v.Is(kind));
        }

        public EngineType GetEngine(int kind)
        {
            return GetVoice(kind)?.EngineType ?? EngineType.Hitachi;
        }
    }

    public class TagVS : VoiceTag
    {
        public TagVS() : base("VS", TagType.Hitachi, "[0-9]", "速度 (VS)", "日立の話速を変えます", Numbers(0, 9)) { }
    }

    public class TagVP : VoiceTag
    {
        public TagVP() : base("VP", TagType.Hitachi, "[0-9]", "高さ (VP)", "日立の声の高さを変えます", Numbers(0, 9)) { }
    }

    public class TagVV : VoiceTag
    {
        public TagVV() : base("VV", TagType.Hitachi, "[0-9]", "音量 (VV)", "日立の音量を変えます", Numbers(0, 9)) { }
    }

    public class TagVE : VoiceTag
    {
        public TagVE() : base("VE", TagType.Hitachi, "[0-9]", "感情 (VE)", "日立の感情を変えます", Numbers(0, 3)) { }
    }

    public class TagVF : VoiceTag
    {
        public TagVF() : base("VF", TagType.Hitachi, "[0-9]", "効果 (VF)", "日立の音響効果を変えます", Numbers(0, 2)) { }
    }

    public class TagVI : VoiceTag
    {
        public TagVI() : base("VI", TagType.Hitachi, "[0-9]", "抑揚 (VI)", "日立の抑揚を変えます", Numbers(0, 9)) { }
    }

    public class TagVU : VoiceTag
    {
        public TagVU() : base("VU", TagType.Hitachi, "[0-1]", "無声化 (VU)", "日立の無声化を切り替えます", Numbers(0, 1)) { }
    }

    public class TagVL : VoiceTag
    {
        public TagVL() : base("VL", TagType.Hitachi, "[0-9]", "文末ポーズ (VL)", "日立の文末ポーズを変えます", Numbers(0, 9)) { }
    }

    public class TagVN : VoiceTag
    {
        public TagVN() : base("VN", TagType.Hitachi, "[0-1]", "鼻濁音 (VN)", "日立の鼻濁音を切り替えます", Numbers(0, 1)) { }
    }
}
