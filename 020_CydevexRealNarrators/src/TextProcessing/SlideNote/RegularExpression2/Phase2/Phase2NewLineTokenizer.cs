/*
 * Splits a text segment into a sequence of reading infos by repeatedly matching the newline-aware
 * tag regex from Phase2TagRegex against the unconsumed rest of the string. Plain text before each
 * match goes to ReadingInfoFactory.CreateAuto. VK and SVChange tags are paired with the text that
 * follows them up to the next match, and SPause, VA and SCaptionMode tags are emitted on their
 * own. Two cursors move together: remainString holds the unconsumed text and remainIndex holds its
 * offset in the original segment, so every emitted StringSegment points back into the source. A
 * newline match emits nothing of its own; it only ends the preceding plain-text piece.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using NLog;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase2
{
    /// <summary>
    ///     文字列内のタグを走査し、指定文字列、VKメッセージ、SVChange、SPause命令に分割するクラス、
    ///     改行位置でも文字列を分割する
    /// </summary>
    internal class Phase2NewLineTokenizer : IPhase2Tokenizer
    {
        /// <summary>
        ///     ロガー
        /// </summary>
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///     ReadingInfoのファクトリー、読み上げ情報内包パターン逐次走査に使用している
        /// </summary>
        private readonly ReadingInfoFactory _readingInfoFactory;

        /// <summary>
        ///     走査に使用する正規表現
        /// </summary>
        private readonly Regex _regex;

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="tagRegex">反訳に使用するタグの列挙子</param>
        /// <param name="readingInfoFactory">反訳に使用するReadingInfoのファクトリー</param>
        public Phase2NewLineTokenizer(Phase2TagRegex tagRegex, ReadingInfoFactory readingInfoFactory)
        {
            _readingInfoFactory = readingInfoFactory;
            // Uses the variant whose alternation also matches the character after a line break,
            // which is what makes this tokenizer split at newlines.
            _regex = tagRegex.Phase2NewLineRegex;
        }

        /// <summary>
        ///     文字列を走査し、タグと改行位置で区切ったReadingInfoを順に返す
        /// </summary>
        /// <param name="stringSegment">トークナイズ対象の文字列StringSegment</param>
        /// <param name="token">キャンセルトークン</param>
        /// <returns>ReadingInfoの可列挙体</returns>
        public async IAsyncEnumerable<IReadingInfo> Tokenize(
            StringSegment stringSegment,
            [EnumeratorCancellation] CancellationToken token)
        {
            // remainIndex must always equal the number of characters cut from the front of
            // remainString, because segments are built from the original stringSegment while
            // matching runs on remainString.
            var remainIndex = 0;
            var remainString = stringSegment.SubString();
            while (remainString.Length > 0)
            {
                token.ThrowIfCancellationRequested();
                // remainString is a fresh string on each pass, so the newLine lookbehind cannot
                // see a line break cut off in an earlier step and never matches at index 0; this
                // keeps a newline match from repeating forever.
                var match = _regex.Match(remainString);
                if (!match.Success)
                {
                    if (remainString.Length > 0)
                    {
                        var remainSegment = stringSegment.SubStringSegment(remainIndex, remainString.Length);
                        _logger.Trace($"Remain: {remainSegment}");
                        // No tag or line start remains, so the rest becomes one final plain-text
                        // piece and the iterator ends.
                        yield return await _readingInfoFactory.CreateAuto(remainSegment, true, token);
                    }

                    _logger.Trace("Tokenize End");

                    yield break;
                }

                // Text before the match, including any line break ending it, becomes its own
                // piece; for "ab\r\ncd" the newLine match sits at 'c' (index 4), so "ab\r\n" is
                // emitted and remainString becomes "cd". After this block match.Index no longer
                // fits remainString, so only match.Length is used below.
                if (match.Index > 0)
                {
                    var subSegment = stringSegment.SubStringSegment(remainIndex, match.Index);
                    _logger.Trace($"ToNextMatch: {subSegment}");
                    yield return await _readingInfoFactory.CreateAuto(subSegment, true, token);
                    remainString = remainString.Substring(subSegment.Length);
                    remainIndex += subSegment.Length;
                }

                // A newLine match takes none of the branches below and consumes nothing; the next
                // pass matches on the shortened string, where that character is no longer preceded
                // by a line break.
                if (Phase2TagRegex.IsVk(match))
                {
                    var tagSegment = stringSegment.SubStringSegment(remainIndex, match.Length);
                    var nextParameter = remainString.Substring(match.Length);
                    var nextMatch = _regex.Match(nextParameter);
                    // The target covers the text after the tag up to the next match in
                    // nextParameter, or to its end if there is none; for "<VK1>hi<SPause5>" the
                    // target is "hi".
                    var targetSegment = tagSegment
                        .MoveStart(match.Length)
                        .MoveEnd(nextMatch.Success ? nextMatch.Index : nextParameter.Length);
                    _logger.Trace($"VK: {targetSegment}");
                    yield return await _readingInfoFactory.CreateVk(
                        match,
                        tagSegment,
                        targetSegment,
                        token);
                    // Both the tag and its target are consumed, so the target text is not
                    // tokenized again.
                    remainString = remainString.Substring(tagSegment.Length + targetSegment.Length);
                    remainIndex += tagSegment.Length + targetSegment.Length;
                }
                else if (Phase2TagRegex.IsSvChange(match))
                {
                    // Same pairing as VK: the SVChange tag and the text up to the next match are
                    // handed to the factory together.
                    var tagSegment = stringSegment.SubStringSegment(remainIndex, match.Length);
                    var nextParameter = remainString.Substring(match.Length);
                    var nextMatch = _regex.Match(nextParameter);
                    var targetSegment = tagSegment
                        .MoveStart(match.Length)
                        .MoveEnd(nextMatch.Success ? nextMatch.Index : nextParameter.Length);
                    _logger.Trace($"SvChange: {targetSegment}");
                    yield return await _readingInfoFactory.CreateSvChange(
                        match,
                        tagSegment,
                        targetSegment,
                        token);
                    remainString = remainString.Substring(targetSegment.Length + tagSegment.Length);
                    remainIndex += targetSegment.Length + tagSegment.Length;
                }
                else if (Phase2TagRegex.IsSPause(match))
                {
                    // SPause has no following text, so only the tag itself is consumed.
                    var segment = stringSegment.SubStringSegment(remainIndex, match.Length);
                    _logger.Trace($"SPause: {segment}");
                    yield return await _readingInfoFactory.CreateSPause(match, segment);
                    remainString = remainString.Substring(segment.Length);
                    remainIndex += segment.Length;
                }
                else if (Phase2TagRegex.IsVa(match))
                {
                    // VA and SCaptionMode follow the same single-tag pattern as SPause.
                    var segment = stringSegment.SubStringSegment(remainIndex, match.Length);
                    _logger.Trace($"Va: {segment}");
                    yield return await _readingInfoFactory.CreateVa(match, segment);
                    remainString = remainString.Substring(segment.Length);
                    remainIndex += segment.Length;
                }
                else if (Phase2TagRegex.IsSCaptionMode(match))
                {
                    var segment = stringSegment.SubStringSegment(remainIndex, match.Length);
                    _logger.Trace($"SCaptionMode: {segment}");
                    yield return await _readingInfoFactory.CreateSCaptionMode(match, segment);
                    remainString = remainString.Substring(segment.Length);
                    remainIndex += segment.Length;
                }
            }
        }
    }
}
