/*
 * Every inline tag the program knows, built once (the program registers it as a singleton) from
 * the installed Hitachi narrators and Microsoft voices, and the groups of tags the other parts ask
 * for: the tags that change voice settings, the tags to delete before the Hitachi engine or a
 * Microsoft voice reads a text (the Hitachi engine reads its own one-digit tags), the tags the
 * editor offers, and all of them.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.Voices;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Ms;
using Cydevex.RealNarrators.Voices.SAPI;

namespace Cydevex.RealNarrators.Tags
{
    public class TagList
    {
        public TagList(IHitachiVoiceInfo hitachiVoiceInfo, ISapiVoices sapiVoices, IMsspVoices msspVoices, IWrtVoices wrtVoices)
        {
            var hitachi = hitachiVoiceInfo.V4AvailableVoice.Concat(hitachiVoiceInfo.V3AvailableVoice).Cast<IVoice>().ToList();
            var ms = sapiVoices.Voices.Concat(msspVoices.Voices).Concat(wrtVoices.Voices).ToList();

            TagVK = new TagVK(hitachi);
            TagSVChange = new TagSVChange(ms);
            TagTranslate = new TagTranslate(hitachi.Concat(ms).ToList());
        }

        public TagVK TagVK { get; }
        public TagVS TagVS { get; } = new TagVS();
        public TagVP TagVP { get; } = new TagVP();
        public TagVV TagVV { get; } = new TagVV();
        public TagVE TagVE { get; } = new TagVE();
        public TagVF TagVF { get; } = new TagVF();
        public TagVI TagVI { get; } = new TagVI();
        public TagVU TagVU { get; } = new TagVU();
        public TagVL TagVL { get; } = new TagVL();
        public TagVN TagVN { get; } = new TagVN();
        public TagSVChange TagSVChange { get; }
        public TagSVS TagSVS { get; } = new TagSVS();
        public TagSVV TagSVV { get; } = new TagSVV();
        public TagSPause TagSPause { get; } = new TagSPause();
        public TagVA TagVA { get; } = new TagVA();
        public TagSCaptionMode TagSCaptionMode { get; } = new TagSCaptionMode();
        public TagSCaption TagSCaption { get; } = new TagSCaption();
        public TagTranslate TagTranslate { get; }
        public TagBgm TagBgm { get; } = new TagBgm();
        public TagChapter TagChapter { get; } = new TagChapter();
        public TagSAnime TagSAnime { get; } = new TagSAnime();
        public TagSBookmark TagSBookmark { get; } = new TagSBookmark();

        private IEnumerable<IVoiceTag> HitachiEngineTags()
        {
            return new IVoiceTag[] { TagVS, TagVP, TagVV, TagVE, TagVF, TagVI, TagVU, TagVL, TagVN };
        }

        public IEnumerable<IVoiceTag> All()
        {
            return new IVoiceTag[]
            {
                TagVK, TagVS, TagVP, TagVV, TagVE, TagVF, TagVI, TagVU, TagVL, TagVN, TagSVChange, TagSVS, TagSVV,
                TagSPause, TagVA, TagSCaptionMode, TagSCaption, TagTranslate, TagBgm, TagChapter, TagSAnime, TagSBookmark,
            };
        }

        public IEnumerable<IVoiceTag> GetVoiceSettingTags()
        {
            return new IVoiceTag[] { TagVK }.Concat(HitachiEngineTags()).Concat(new IVoiceTag[] { TagSVChange, TagSVS, TagSVV });
        }

        public IEnumerable<IVoiceTag> GetHitachiDeleteTag()
        {
            return All().Except(HitachiEngineTags());
        }

        public IEnumerable<IVoiceTag> GetMsDeleteTag()
        {
            return All();
        }

        public IEnumerable<IVoiceTag> GetInputTags()
        {
            return All().Where(x => x.Values.Count > 0);
        }

        public string DeleteAllTags(string text)
        {
            return All().Aggregate(text, (t, tag) => tag.DeleteAll(t));
        }
    }
}
