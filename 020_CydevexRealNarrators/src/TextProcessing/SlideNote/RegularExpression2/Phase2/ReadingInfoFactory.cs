/*
 * Turns slide-note text pieces and tag matches into IReadingInfo entries, and rewrites existing
 * entries. For text-bearing entries, tags are removed through the TagList and the text is passed
 * through YomiConversion with the shared split settings and tool provider. Voice tags are resolved
 * to a voice through the matching TagList entry. Pause, VA and caption-mode entries carry empty
 * read and show text plus the tag's value. The rewrite methods build copies with a new original
 * segment and voice, or with new show text.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.MorphologicalAnalysis;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.TextProcessing.SlideNote.ParserCombinator;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase2
{
    internal class ReadingInfoFactory
    {
        /// <summary>
        /// Supplies tag removal, voice lookup and value conversion for every entry kind built here.
        /// </summary>
        private readonly TagList                   _tagList;
        private readonly ISplitSettings            _splitSettings;
        private readonly IMaAppProvider            _maAppProvider;
        /// <summary>
        /// Handed to YomiConversion so its skip and failure messages are logged under this class.
        /// </summary>
        private readonly ILogger                   _logger = LogManager.GetCurrentClassLogger();

        public ReadingInfoFactory(TagList tagList, ISplitSettings splitSettings, IMaAppProvider maAppProvider)
        {
            _tagList       = tagList;
            _splitSettings = splitSettings;
            _maAppProvider = maAppProvider;
        }

        public async ValueTask<IReadingInfo> CreateAuto(StringSegment stringSegment, bool splitNewLine, CancellationToken token)
        {
            // Read keeps its tags; only the text given to the reading conversion is stripped of
            // them.
            var read  = stringSegment.SubString();
            var yomi = await YomiConversion.GetYomiAsync(_tagList.DeleteAllTags(read), _splitSettings, _maAppProvider, token, _logger);
            // Needs both the caller's flag and a trailing break: "abc\n" with splitNewLine true
            // gives true, while "abc" gives false either way.
            var split = read.EndsWith("\r") || read.EndsWith("\n");
            // The converted text goes in the slot that RewriteForSCaption later replaces with show
            // text.
            return new AutoReadingInfo(stringSegment, read, yomi, splitNewLine && split);
        }

        public async ValueTask<IReadingInfo> CreateVk(Match match, StringSegment matchSegment, StringSegment untilNextMatch, CancellationToken token)
        {
            // Original is built from both the tag segment and the following text, while read holds
            // only the text after the tag.
            var orig = new StringSegment(matchSegment, untilNextMatch);
            var read = untilNextMatch.SubString();
            var yomi = await YomiConversion.GetYomiAsync(_tagList.DeleteAllTags(read), _splitSettings, _maAppProvider, token, _logger);

            // The VK tag value picks a voice, whose engine type and number are stored on the
            // entry.
            var vkValue = Phase2TagRegex.GetVK(match);
            var voice = _tagList.TagVK.GetVoice(vkValue);
            return new HitachiReadingInfo(orig, read, yomi, voice.EngineType, voice.GetNumber());
        }

        public async ValueTask<IReadingInfo> CreateSvChange(Match match, StringSegment matchSegment, StringSegment untilNextMatch, CancellationToken token)
        {
            var orig = new StringSegment(matchSegment, untilNextMatch);
            var read = untilNextMatch.SubString();
            var yomi = await YomiConversion.GetYomiAsync(_tagList.DeleteAllTags(read), _splitSettings, _maAppProvider, token, _logger);

            // The SVChange tag value picks a voice, stored by engine type and IdName.
            var svChangeValue = Phase2TagRegex.GetSVChange(match);
            var voice = _tagList.TagSVChange.GetVoice(svChangeValue);
            return new SapiReadingInfo(orig, read, yomi, voice.EngineType, voice.IdName);
        }

        /// <summary>
        /// Nothing is awaited, so the entry is wrapped in a completed ValueTask; read and show are
        /// empty and only the duration converted from the tag value is kept.
        /// </summary>
        public ValueTask<IReadingInfo> CreateSPause(Match match, StringSegment segment)
        {
            var read = "";
            var show = "";
            var sPauseValue = Phase2TagRegex.GetSPause(match);
            var timeSpan = _tagList.TagSPause.ValueToTimeSpan(sPauseValue);
            return new ValueTask<IReadingInfo>(new SPauseReadingInfo(segment, read, show, timeSpan));
        }

        /// <summary>
        /// Same shape as CreateSPause, with the VA value converted to a TimeSpan.
        /// </summary>
        public ValueTask<IReadingInfo> CreateVa(Match match, StringSegment segment)
        {
            var read = "";
            var show = "";
            var vaValue = Phase2TagRegex.GetVA(match);
            var timeSpan = _tagList.TagVA.ValueToTimeSpan(vaValue);
            return new ValueTask<IReadingInfo>(new VaReadingInfo(segment, read, show, timeSpan));
        }

        /// <summary>
        /// Caption-mode entries keep the raw tag value instead of a duration.
        /// </summary>
        public ValueTask<IReadingInfo> CreateSCaptionMode(Match match, StringSegment segment)
        {
            var read = "";
            var show = "";
            var sCaptionModeValue = Phase2TagRegex.GetSCaptionMode(match);
            return new ValueTask<IReadingInfo>(new CaptionModeReadingInfo(segment, read, show, sCaptionModeValue));
        }

        /// <summary>
        /// Re-anchors an entry on orig. Auto, VK, SVChange and Translated entries become
        /// TranslatedReadingInfo with the given voice and their Read and Show kept. Caption-mode,
        /// pause and VA entries are rebuilt on orig with their values. Bgm, Chapter, SAnime,
        /// SBookmark and unlisted types come back unchanged and keep their own segment.
        /// </summary>
        public ValueTask<IReadingInfo> RewriteForTranslation(IReadingInfo info, StringSegment orig, IVoice voice)
        {
            switch (info)
            {
                case AutoReadingInfo i:
                    // Translatedへ書き換えて中身を差し替える
                    return new ValueTask<IReadingInfo>(new TranslatedReadingInfo(orig, i.Read, i.Show, voice));
                case CaptionModeReadingInfo i:                    
                    return new ValueTask<IReadingInfo>(new CaptionModeReadingInfo(orig, i.Read, i.Show, i.SCaptionModeValue));
                case HitachiReadingInfo i:
                    // Translatedへ書き換えて中身を差し替える
                    return new ValueTask<IReadingInfo>(new TranslatedReadingInfo(orig, i.Read, i.Show, voice));
                case SapiReadingInfo i:
                    // Translatedへ書き換えて中身を差し替える
                    return new ValueTask<IReadingInfo>(new TranslatedReadingInfo(orig, i.Read, i.Show, voice));
                case BgmReadingInfo i:
                    return new ValueTask<IReadingInfo>(i);
                case ChapterReadingInfo i:
                    return new ValueTask<IReadingInfo>(i);
                case SAnimeReadingInfo i:
                    return new ValueTask<IReadingInfo>(i);
                case SBookmarkReadingInfo i:
                    return new ValueTask<IReadingInfo>(i);
                case SPauseReadingInfo i:
                    return new ValueTask<IReadingInfo>(new SPauseReadingInfo(orig, i.Read, i.Show, i.SPauseValue));
                // An existing Translated entry takes the new voice in place of its old one.
                case TranslatedReadingInfo i:
                    return new ValueTask<IReadingInfo>(new TranslatedReadingInfo(orig, i.Read, i.Show, voice));
                case VaReadingInfo i:
                    return new ValueTask<IReadingInfo>(new VaReadingInfo(orig, i.Read, i.Show, i.VaValue));
                default:
                    return new ValueTask<IReadingInfo>(info);
            }
        }

        /// <summary>
        /// Returns a copy with Show replaced, carrying over Original, Read and each kind's own
        /// values; Bgm, Chapter, SAnime, SBookmark and unlisted types come back as they are.
        /// </summary>
        public async ValueTask<IReadingInfo> RewriteForSCaption(IReadingInfo info, string showValue, CancellationToken token)
        {
            // The show text is converted first, even when the entry kind is then returned
            // unchanged.
            showValue = await YomiConversion.GetYomiAsync(showValue, _splitSettings, _maAppProvider, token, _logger);
            switch (info)
            {
                case AutoReadingInfo i:
                    return new AutoReadingInfo(i.Original, i.Read, showValue, i.Split);                
                case CaptionModeReadingInfo i:
                    return new CaptionModeReadingInfo(i.Original, i.Read, showValue, i.SCaptionModeValue);                    
                case HitachiReadingInfo i:
                    // VkValue holds the voice number that CreateVk stored.
                    return new HitachiReadingInfo(i.Original, i.Read, showValue, i.EngineType, i.VkValue);
                case SapiReadingInfo i:
                    return new SapiReadingInfo(i.Original, i.Read, showValue, i.EngineType, i.SvChangeValue);
                case BgmReadingInfo i:
                    return i;
                case ChapterReadingInfo i:
                    return i;
                case SAnimeReadingInfo i:
                    return i;
                case SBookmarkReadingInfo i:
                    return i;
                case SPauseReadingInfo i: 
                    return new SPauseReadingInfo(i.Original, i.Read, showValue, i.SPauseValue);
                case TranslatedReadingInfo i:
                    return new TranslatedReadingInfo(i.Original, i.Read, showValue, i.Voice);
                case VaReadingInfo i:
                    return new VaReadingInfo(i.Original, i.Read, showValue, i.VaValue);
                default:
                    return info;
            }
        }

        /// <summary>
        /// Same conversion and case mapping as RewriteForSCaption.
        /// </summary>
        public async ValueTask<IReadingInfo> RewriteForSCaptionWoTranslation(IReadingInfo info, string showValue, CancellationToken token)
        {
            showValue = await YomiConversion.GetYomiAsync(showValue, _splitSettings, _maAppProvider, token, _logger);
            switch (info)
            {
                case AutoReadingInfo i:
                    return new AutoReadingInfo(i.Original, i.Read, showValue, i.Split);                
                case CaptionModeReadingInfo i:
                    return new CaptionModeReadingInfo(i.Original, i.Read, showValue, i.SCaptionModeValue);                    
                case HitachiReadingInfo i:
                    return new HitachiReadingInfo(i.Original, i.Read, showValue, i.EngineType, i.VkValue);
                case SapiReadingInfo i:
                    return new SapiReadingInfo(i.Original, i.Read, showValue, i.EngineType, i.SvChangeValue);
                case BgmReadingInfo i:
                    return i;
                case ChapterReadingInfo i:
                    return i;
                case SAnimeReadingInfo i:
                    return i;
                case SBookmarkReadingInfo i:
                    return i;
                case SPauseReadingInfo i: 
                    return new SPauseReadingInfo(i.Original, i.Read, showValue, i.SPauseValue);
                case TranslatedReadingInfo i:
                    return new TranslatedReadingInfo(i.Original, i.Read, showValue, i.Voice);
                case VaReadingInfo i:
                    return new VaReadingInfo(i.Original, i.Read, showValue, i.VaValue);
                default:
                    return info;
            }
        }
    }
}
