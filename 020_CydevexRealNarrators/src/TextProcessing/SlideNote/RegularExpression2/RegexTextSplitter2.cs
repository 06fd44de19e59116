/*
 * Splits slide-note text into a flat list of reading-info items in two phases. First, a phase-1
 * tokenizer breaks the text into tag tokens and plain text. Each token is then expanded: data-only
 * tags map directly to one item, plain text goes to a phase-2 tokenizer, and translate and caption
 * tags recurse through phase 1 on their inner text. Split sends translate tags to the translator
 * and rewrites the results with the tag's segment and voice, while SplitNoTranslation expands the
 * tags' source text as is. One reading-info factory, built in the constructor, both creates items
 * inside phase 2 and rewrites them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Cydevex.RealNarrators.MorphologicalAnalysis;
using Cydevex.RealNarrators.TextProcessing.SlideNote.ParserCombinator;
using Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase1;
using Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase2;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using Cydevex.RealNarrators.Voices;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2
{
    public class RegexTextSplitter2 : ITextSplitter
    {
        private readonly Tags.TagList _tagList;
        private readonly ITranslator _translator;
        private readonly ISplitSettings _splitSettings;
        private readonly IAzureSettings _azureSettings;

        private readonly IPhase1Tokenizer _phase1Tokenizer;
        private readonly IPhase1Tokenizer _phase1TokenizerEx;
        private readonly IPhase2Tokenizer _phase2Tokenizer;
        private readonly IPhase2Tokenizer _phase2NewLineTokenizer;
        private readonly ReadingInfoFactory _readingInfoFactory;

        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public RegexTextSplitter2(Tags.TagList tagList, ITranslator translator, ISplitSettings splitSettings, IMaAppProvider maAppProvider, IAzureSettings azureSettings)
        {
            _tagList = tagList;
            this._translator = translator;
            this._splitSettings = splitSettings;
            this._azureSettings = azureSettings;
            _phase1Tokenizer = new Phase1Tokenizer(tagList);
            _phase1TokenizerEx = new Phase1TokenizerEx(tagList);
            // One tag regex instance is shared by both phase-2 tokenizers, and both take the same
            // reading-info factory that the rewrite steps below also use.
            var phase2TagRegex = new Phase2TagRegex(tagList);
            _readingInfoFactory = new ReadingInfoFactory(tagList, _splitSettings, maAppProvider);
            _phase2Tokenizer = new Phase2Tokenizer(phase2TagRegex, _readingInfoFactory);
            _phase2NewLineTokenizer = new Phase2NewLineTokenizer(phase2TagRegex, _readingInfoFactory);
        }

        public async Task<SplitResult> Split(StringSegment text, CancellationToken cancellation)
        {
            var phase1Parser = _phase1TokenizerEx;
            // SplitCaption selects the newline-aware phase-2 tokenizer. The choice is made once
            // per call and passed down, so nested translate and caption expansions use the same
            // tokenizers as the top level.
            var phase2Parser = _splitSettings.SplitCaption ? _phase2NewLineTokenizer : _phase2Tokenizer;

            _logger.Debug("Newline split mode = {0}.", _splitSettings.SplitCaption);
            // Phase-1 tokens are expanded in sequence and flattened into one list. ToListAsync
            // awaits every nested expansion, including translator calls, before the factory builds
            // the SplitResult.
            return SplitResultFactory.ToSplitResult(await phase1Parser.Tokenize(text)
                .ToAsyncEnumerable()
                .SelectMany(x => Expand(x, phase1Parser, phase2Parser, cancellation)).ToListAsync());
        }

        public async Task<SplitResult> SplitNoTranslation(StringSegment text, CancellationToken cancellation)
        {
            var phase1Parser = _phase1TokenizerEx;
            var phase2Parser = _splitSettings.SplitCaption ? _phase2NewLineTokenizer : _phase2Tokenizer;

            _logger.Debug("Newline split mode = {0}.", _splitSettings.SplitCaption);
            return SplitResultFactory.ToSplitResult(await phase1Parser.Tokenize(text)
                .ToAsyncEnumerable()
                .SelectMany(x => ExpandWithoutTranslate(x, phase1Parser, phase2Parser, cancellation)).ToListAsync());
        }

        /// <summary>
        /// Maps one phase-1 token to its reading infos. BGM, chapter, anime and bookmark tags each
        /// become a single item, text goes to phase 2, and translate and caption tokens recurse.
        /// Any other token type throws ArgumentOutOfRangeException.
        /// </summary>
        private IAsyncEnumerable<IReadingInfo> Expand(IPhase1Token token,
            IPhase1Tokenizer phase1Tokenizer, IPhase2Tokenizer phase2Tokenizer, CancellationToken cancellation)
        {
            switch (token)
            {
                case BgmToken x: return AsyncEnumerableEx.Return(new BgmReadingInfo(x.StringSegment, x.File, x.Volume, x.Slides));
                case ChapterToken x: return AsyncEnumerableEx.Return(new ChapterReadingInfo(x.StringSegment, x.ChapterName));
                case TranslateToken x: return ExpandTranslate(x, phase1Tokenizer, phase2Tokenizer, cancellation);
                case SCaptionToken x: return ExpandSCaption(x, phase1Tokenizer, phase2Tokenizer, cancellation);
                case SAnimeToken x: return AsyncEnumerableEx.Return(new SAnimeReadingInfo(x.StringSegment, x.Value));
                case SBookmarkToken x: return AsyncEnumerableEx.Return(new SBookmarkReadingInfo(x.StringSegment, x.ShapeId, x.Position));
                case TextToken x: return phase2Tokenizer.Tokenize(x.StringSegment, cancellation);
                default: throw new ArgumentOutOfRangeException(nameof(token));
            }
        }

        /// <summary>
        /// Same mapping as Expand, except that translate and caption tokens take the
        /// non-translating paths, so no step of this recursion calls the translator.
        /// </summary>
        private IAsyncEnumerable<IReadingInfo> ExpandWithoutTranslate(IPhase1Token token,
            IPhase1Tokenizer phase1Tokenizer, IPhase2Tokenizer phase2Tokenizer, CancellationToken cancellation)
        {
            switch (token)
            {
                case BgmToken x: return AsyncEnumerableEx.Return(new BgmReadingInfo(x.StringSegment, x.File, x.Volume, x.Slides));
                case ChapterToken x: return AsyncEnumerableEx.Return(new ChapterReadingInfo(x.StringSegment, x.ChapterName));
                case TranslateToken x: return ExpandNonTranslate(x, phase1Tokenizer, phase2Tokenizer, cancellation);
                case SCaptionToken x: return ExpandSCaptionWithoutTranslate(x, phase1Tokenizer, phase2Tokenizer, cancellation);
                case SAnimeToken x: return AsyncEnumerableEx.Return(new SAnimeReadingInfo(x.StringSegment, x.Value));
                case SBookmarkToken x: return AsyncEnumerableEx.Return(new SBookmarkReadingInfo(x.StringSegment, x.ShapeId, x.Position));
                case TextToken x: return phase2Tokenizer.Tokenize(x.StringSegment, cancellation);
                default: throw new ArgumentOutOfRangeException(nameof(token));
            }
        }

        /// <summary>
        /// Translates the tag's source text into the language looked up from the tag's voice value.
        /// It then tokenizes the translated string through phase 1 again so that tags inside it are
        /// handled, expands the tokens with Expand, and rewrites each resulting item with the tag's
        /// original segment and voice.
        /// </summary>
        private IAsyncEnumerable<IReadingInfo> ExpandTranslate(TranslateToken item,
            IPhase1Tokenizer phase1Parser, IPhase2Tokenizer phase2Parser, CancellationToken token)
        {
            // Captured before the chain is built so that every rewritten item receives the whole
            // tag's segment from the input text, not a segment of the translated string.
            var orig = item.StringSegment;
            var voice = _tagList.TagTranslate.GetVoice(item.Voice);
            var lang = _tagList.TagTranslate.GetLanguage(item.Voice);
            var target = item.TranslateSource.SubString();

            // The translated string is wrapped as a one-element sequence so it can flow through
            // the same phase-1 and Expand pipeline as ordinary text.
            return _translator.TranslateAutoAsync(target, lang, _azureSettings)
                .ToAsyncEnumerable()
                .SelectMany(x => phase1Parser.Tokenize(new StringSegment(x)).ToAsyncEnumerable())
                .SelectMany(x => Expand(x, phase1Parser, phase2Parser, token))
                .SelectAwait(x => _readingInfoFactory.RewriteForTranslation(x, orig, voice));
        }

        /// <summary>
        /// Expands the read part of a caption tag, which may itself contain tags, through phase 1
        /// and Expand. Each resulting item is then rewritten with the show part's string as its
        /// caption value.
        /// </summary>
        private IAsyncEnumerable<IReadingInfo> ExpandSCaption(SCaptionToken item,
            IPhase1Tokenizer phase1Parser, IPhase2Tokenizer phase2Parser, CancellationToken token)
        {
            var readValue = item.Read;
            var captionValue = item.Show.SubString();

            return phase1Parser.Tokenize(readValue).ToAsyncEnumerable()
                .SelectMany(x => Expand(x, phase1Parser, phase2Parser, token))
                .SelectAwait(x => _readingInfoFactory.RewriteForSCaption(x, captionValue, token));
        }

        /// <summary>
        /// Without translation, the tag's source text is tokenized and expanded in place. The voice
        /// named on the tag is not looked up, and no rewrite step follows.
        /// </summary>
        private IAsyncEnumerable<IReadingInfo> ExpandNonTranslate(TranslateToken item,
            IPhase1Tokenizer phase1Parser, IPhase2Tokenizer phase2Parser, CancellationToken token)
        {
            var text = item.TranslateSource;

            return phase1Parser.Tokenize(text).ToAsyncEnumerable()
                .SelectMany(x => ExpandWithoutTranslate(x, phase1Parser, phase2Parser, token));
        }

        /// <summary>
        /// Mirrors ExpandSCaption, but recurses through ExpandWithoutTranslate and applies the
        /// factory's rewrite variant for the no-translation path.
        /// </summary>
        private IAsyncEnumerable<IReadingInfo> ExpandSCaptionWithoutTranslate(SCaptionToken item,
            IPhase1Tokenizer phase1Parser, IPhase2Tokenizer phase2Parser, CancellationToken token)
        {
            var readValue = item.Read;
            var captionValue = item.Show.SubString();

            return phase1Parser.Tokenize(readValue).ToAsyncEnumerable()
                .SelectMany(x => ExpandWithoutTranslate(x, phase1Parser, phase2Parser, token))
                .SelectAwait(x => _readingInfoFactory.RewriteForSCaptionWoTranslation(x, captionValue, token));
        }
    }
}
