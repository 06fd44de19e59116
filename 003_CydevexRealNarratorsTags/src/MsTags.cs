/*
 * The Microsoft voice tags: <SVChange name> changes the voice (by its id or display name),
 * <SVS n> the speed (-10..10) and <SVV n> the volume (0..100).
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.Tags
{
    public class TagSVChange : VoiceTag
    {
        private readonly IReadOnlyList<IVoice> _voices;

        public TagSVChange(IReadOnlyList<IVoice> voices)
            : base("SVChange", TagType.Sapi, Alternation(voices.SelectMany(v => new[] { v.IdName, v.DisplayName }), "[^>]+"),
                "話者 (SVChange)", "Microsoft の話者を切り替えます",
                voices.Select(v => new VoiceTagValue(v.IdName, v.DisplayName)).ToList())
        {
            _voices = voices;
        }

        /// <summary>
        /// The voice whose id or display name this is; null when there is none.
        /// </summary>
        public IVoice GetVoice(string name)
        {
            return _voices.FirstOrDefault(v => v.Is(name));
        }

        public EngineType GetEngine(string name)
        {
            return GetVoice(name)?.EngineType ?? EngineType.Sapi;
        }

        public string GetFirstVoice(string text)
        {
            var m = Reg.Match(text);
            return m.Success ? m.Groups["value"].Value : null;
        }

        public string GetLastVoice(string text)
        {
            var m = ReverseReg.Match(text);
            return m.Success ? m.Groups["value"].Value : null;
        }
    }

    public class TagSVS : VoiceTag
    {
        public TagSVS() : base("SVS", TagType.Sapi, "-?[0-9]{1,2}", "速度 (SVS)", "Microsoft の話速を変えます", Numbers(-10, 10)) { }
    }

    public class TagSVV : VoiceTag
    {
        public TagSVV() : base("SVV", TagType.Sapi, "[0-9]{1,3}", "音量 (SVV)", "Microsoft の音量を変えます",
            Enumerable.Range(0, 11).Select(i => new VoiceTagValue((i * 10).ToString(), (i * 10).ToString())).ToList()) { }
    }
}
