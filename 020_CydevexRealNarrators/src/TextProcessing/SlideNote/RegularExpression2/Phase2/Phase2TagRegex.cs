/*
 * Builds two alternation regexes for phase 2 from the configured VK and SVChange voice tags, and
 * provides static helpers that classify a Match and read its value. Phase2Regex covers the five
 * tag kinds. Phase2NewLineRegex adds a branch for the first character of a line. Each kind sits in
 * its own named group, so callers test the group name to classify a match, and the inner voice and
 * value groups are shared across branches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase2
{
    /// <summary>
    ///     フェーズ2で使用する、正規表現文字列を作成するクラス
    /// </summary>
    internal class Phase2TagRegex
    {
        /// <summary>
        ///     タグ定義のリスト
        /// </summary>
        private readonly TagList _tagList;

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="tagList">タグリストを注入</param>
        public Phase2TagRegex(TagList tagList)
        {
            _tagList = tagList;
            // Voice alternatives come from the tag list, so only registered VK and SVChange values
            // form tags; the other kinds use fixed patterns.
            var vk = Vk(tagList.TagVK.Values);
            var svChange = SvChange(tagList.TagSVChange.Values);
            var sPause = SPause();
            var va = Va();
            var sCaptionMode = SCaptionMode();
            var newLine = NewLine();
            var parameterString = string.Join("|", vk, svChange, sPause, va, sCaptionMode);
            var phase2String = "(?:" + parameterString + ")";
            // ExplicitCapture makes any unnamed parentheses non-capturing, so only the named
            // groups read by the Is and Get helpers are captured.
            Phase2Regex = new Regex(
                phase2String,
                RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline);
            // Identical to the pattern above except for the trailing newLine branch.
            var parameterNewLineString = string.Join("|", vk, svChange, sPause, va, sCaptionMode, newLine);
            var phase2NewLineString = "(?:" + parameterNewLineString + ")";
            Phase2NewLineRegex = new Regex(
                phase2NewLineString,
                RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline);
        }

        public Regex Phase2Regex { get; }
        public Regex Phase2NewLineRegex { get; }

        /// <summary>
        ///     VKメッセージに対応する正規表現を作成
        /// </summary>
        /// <returns>VKメッセージタグを捉える正規表現</returns>
        private static string Vk()
        {
            // The lazy .+? stops at the first '>', so voice is everything between "<VK" and that
            // bracket; Singleline lets it span line breaks.
            return "(?<vk><VK(?<voice>.+?)>)";
        }

        /// <summary>
        ///     VKメッセージタグに定義された音声タグを捉える正規表現を作成
        /// </summary>
        /// <param name="values">VKメッセージタグに登録された音声タグの列挙</param>
        /// <returns>VKメッセージタグに定義された音声タグを捉える正規表現</returns>
        private static string Vk(IReadOnlyList<VoiceTagValue> values)
        {
            // Values are escaped so characters such as '.' or '(' match literally; values "1" and
            // "2" give "(?<vk><VK(?<voice>(?:1)|(?:2))>)". With no values the voice group is empty
            // and only "<VK>" matches.
            var tagList = string.Join(
                "|",
                values.Select(x => x.Value).Select(x => Regex.Escape(x)).Select(x => "(?:" + x + ")"));
            return "(?<vk><VK(?<voice>" + tagList + ")>)";
        }

        /// <summary>
        ///     SVChangeタグに対応
        /// </summary>
        /// <returns>VKメッセージ変更を捉える正規表現</returns>
        private static string SvChange()
        {
            return "(?<svchange><SVChange(?<voice>.+?)>)";
        }

        /// <summary>
        ///     SVChangeタグに定義された音声タグを捉える正規表現を作成
        /// </summary>
        /// <param name="tagValues">SVChangeタグに登録された音声タグの列挙</param>
        /// <returns>SVChangeタグに定義された音声タグを捉える正規表現</returns>
        private static string SvChange(IReadOnlyList<VoiceTagValue> tagValues)
        {
            // A registered voice can be written by either its Value or its Display text; both are
            // escaped and offered as alternatives.
            string CreateEntry(VoiceTagValue arg)
            {
                var value = Regex.Escape(arg.Value);
                var display = Regex.Escape(arg.Display);
                return "(?:" + value + ")|(?:" + display + ")";
            }

            var enumerable = tagValues.Select(CreateEntry);
            var tagList = string.Join("|", enumerable);
            return "(?<svchange><SVChange(?<voice>" + tagList + ")>)";
        }

        /// <summary>
        ///     SPauseタグに対応する正規表現を作成
        /// </summary>
        /// <returns>SPauseタグを捉える正規表現</returns>
        private static string SPause()
        {
            // One to three digits, so pauses 0 to 999 match; with a fourth digit no '>' follows
            // and the tag does not match at all.
            return "(?<spause><SPause(?<value>[0-9]{1,3})>)";
        }

        private static string Va()
        {
            // Exactly one digit, 0 to 9.
            return "(?<va><VA(?<value>[0-9]{1})>)";
        }

        private static string SCaptionMode()
        {
            // Only 0 or 1.
            return "(?<scmode><SCaptionMode(?<value>[0-1])>)";
        }

        /// <summary>
        ///     改行コードの直後にある、改行コードでない文字にマッチさせるもの
        /// </summary>
        /// <returns>改行コードの直後の改行コードでない文字を捉える正規表現</returns>
        private static string NewLine()
        {
            // The lookbehind is zero-width, so the match is the single character that starts a new
            // line; in "\r\n" the position after '\r' is skipped because '\n' is excluded, giving
            // one match per line break.
            return "(?<newLine>(?<=[\r\n])[^\r\n])";
        }

        /// <summary>
        ///     Matchに名前付きグループ vkではないかを確認する。
        /// </summary>
        public static bool IsVk(Match match)
        {
            return match.Groups["vk"].Success;
        }

        public static int GetVK(Match match)
        {
            // voice is shared with the svchange branch, but only the branch that matched fills it.
            // If TryParseInt gives no value, GetValueOrDefault yields 0.
            var voiceString = match.Groups[ "voice" ].Value;
            return voiceString.TryParseInt().GetValueOrDefault();
        }

        public static bool IsSvChange(Match match)
        {
            return match.Groups["svchange"].Success;
        }

        public static string GetSVChange(Match match)
        {
            // Returns the voice text as written, which may be either the Value or the Display
            // form.
            return match.Groups["voice"].Value;
        }

        public static bool IsSPause(Match match)
        {
            return match.Groups["spause"].Success;
        }

        public static int GetSPause(Match match)
        {
            // value is shared by the spause, va and scmode branches, so this reads whichever of
            // them matched; check IsSPause first.
            var value = match.Groups["value"].Value;
            return value.TryParseInt().GetValueOrDefault();
        }

        public static bool IsVa(Match match)
        {
            return match.Groups["va"].Success;
        }

        public static int GetVA(Match match)
        {
            var value = match.Groups["value"].Value;
            return value.TryParseInt().GetValueOrDefault();
        }

        public static bool IsSCaptionMode(Match match)
        {
            return match.Groups["scmode"].Success;
        }

        public static int GetSCaptionMode(Match match)
        {
            var value = match.Groups["value"].Value;
            return value.TryParseInt().GetValueOrDefault();
        }
    }
}
