/*
 * Splits a slide-note segment into a stream of reading items. It repeatedly runs the phase-2 tag
 * regex over the unconsumed text and hands plain stretches and recognised tags to
 * ReadingInfoFactory. Each yielded item covers a slice of the original segment. VK and SvChange
 * tags also take the text that follows them, up to the next match.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using NLog;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase2
{
    class Phase2Tokenizer : IPhase2Tokenizer
    {
        private readonly ReadingInfoFactory _readingInfoFactory;
        private readonly Regex _regex;

        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public Phase2Tokenizer(Phase2TagRegex tagRegex, ReadingInfoFactory readingInfoFactory)
        {
            _readingInfoFactory = readingInfoFactory;
            // The whole pattern is kept once; each loop pass reuses it on the shrinking remainder.
            _regex = tagRegex.Phase2Regex;
        }

        public async IAsyncEnumerable<IReadingInfo> Tokenize(StringSegment stringSegment, [EnumeratorCancellation] CancellationToken token)
        {
            StringSegment rest;
            IReadingInfo readingInfo;

            // str holds the text not yet consumed and index is its offset within stringSegment.
            // Both must advance by the same amount so slices taken from stringSegment line up with
            // matches found on str.
            var index = 0;
            var str = stringSegment.SubString();

            while (str.Length > 0)
            {
                // Checked once per pass, so cancelling stops tokenizing before the next regex
                // search.
                token.ThrowIfCancellationRequested();

                // Matches are searched on str, so match.Index is relative to the remainder, not to
                // the whole segment.
                var match = _regex.Match(str);

                // 코드에 없으나 요구사항에 관련된 매칭 마지막꺼 리턴
                if (!match.Success)
                {
                    if(str.Length > 0)
                    {
                        rest = stringSegment.SubStringSegment(index, str.Length);
                        _logger.Trace($"Remain: {rest}");
                        readingInfo = await _readingInfoFactory.CreateAuto(rest, false, token);
                        yield return readingInfo;
                    }

                    break;
                }

                // 매칭되지 않은 텍스트 리턴
                if (match.Index > 0)
                {
                    // After this step the tag starts at the front of str, which is why the
                    // branches below slice from index using only match.Length.
                    rest = stringSegment.SubStringSegment(index, match.Index);
                    _logger.Trace($"ToNextMatch: {rest}");
                    readingInfo = await _readingInfoFactory.CreateAuto(rest, false, token);
                    str = str.Substring(rest.Length);
                    index += rest.Length;
                    yield return readingInfo;
                }
                
                // Tag kinds are tested in this order, and the first predicate that accepts the
                // match decides how much text it consumes.
                if (Phase2TagRegex.IsVk(match))
                {
                    var vkTag = stringSegment.SubStringSegment(index, match.Length);
                    var nextParameter = str.Substring(match.Length);
                    // A second search finds where the next tag begins, which marks the end of the
                    // text governed by this VK tag.
                    var subMatch = _regex.Match(nextParameter);

                    // Example: a 4-character tag followed by 6 characters before the next match
                    // gives vkText of length 6. The pass then consumes 10 characters. With no
                    // further match, the text runs to the end of the remainder.
                    var vkText = vkTag.MoveStart(match.Length).MoveEnd(subMatch.Success ? subMatch.Index : nextParameter.Length);

                    _logger.Trace($"VK: {vkText}");

                    readingInfo = await _readingInfoFactory.CreateVk(match, vkTag, vkText, token);
                    
                    yield return readingInfo;

                    str = str.Substring(vkTag.Length + vkText.Length);
                    index += vkTag.Length + vkText.Length;
                }
                else if (Phase2TagRegex.IsSvChange(match))
                {
                    var svTag = stringSegment.SubStringSegment(index, match.Length);
                    var nextParameter = str.Substring(match.Length);
                    var subMatch = _regex.Match(nextParameter);

                    var svText = svTag.MoveStart(match.Length).MoveEnd(subMatch.Success ? subMatch.Index : nextParameter.Length);

                    _logger.Trace($"SvChange: {svText}");

                    readingInfo = await _readingInfoFactory.CreateSvChange(match, svTag, svText, token);
                    yield return readingInfo;

                    str = str.Substring(svTag.Length + svText.Length);
                    index += svTag.Length + svText.Length;
                }
                else if (Phase2TagRegex.IsSPause(match))
                {
                    // SPause, Va and SCaptionMode consume only the tag itself, and any following
                    // text is handled on the next pass.
                    var sSpause = stringSegment.SubStringSegment(index, match.Length);
                    _logger.Trace($"SPause: {sSpause}");
                    readingInfo = await _readingInfoFactory.CreateSPause(match, sSpause);
                    str = str.Substring(sSpause.Length);
                    index += sSpause.Length;
                    yield return readingInfo;
                }
                else if (Phase2TagRegex.IsVa(match))
                {
                    var tag = stringSegment.SubStringSegment(index, match.Length);
                    _logger.Trace($"Va: {tag}");
                    readingInfo = await _readingInfoFactory.CreateVa(match, tag);
                    str = str.Substring(tag.Length);
                    index += tag.Length;
                    yield return readingInfo;
                }
                else if (Phase2TagRegex.IsSCaptionMode(match))
                {
                    var tag = stringSegment.SubStringSegment(index, match.Length);
                    _logger.Trace($"SCaptionMode: {tag}");
                    readingInfo = await _readingInfoFactory.CreateSCaptionMode(match, tag);
                    str = str.Substring(tag.Length);
                    index += tag.Length;
                    yield return readingInfo;
                }
            }

            _logger.Trace($"Tokenize End");
        }
    }
}
