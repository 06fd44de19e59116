/*
 * Splits each non-final item at animation and bookmark tags, cutting its original segment and its
 * read text the same way and pairing the pieces by position. Pieces that begin with an animation
 * tag become items with SAnimeData, numbered one after another through the prev item. Pieces that
 * begin with a bookmark tag become items with SBookMarkData. Other pieces pass on with the read
 * text of that piece. Bgm and chapter items are returned untouched, and the _deleteAll field is
 * overwritten for each tag piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.TextProcessing
{
    internal class SAnimeSplitter
    {
        private readonly ILogger _logger;
        private readonly TagSAnime _sAnime;
        private readonly TagSBookmark _sBookmark;
        /// <summary>
        /// Holds the read text with all tags of the current kind removed; each CreateSAnime or
        /// CreateSBookmark call sets it and reads it straight back.
        /// </summary>
        private string _deleteAll;

        public SAnimeSplitter(TagList tagList)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _sAnime = tagList.TagSAnime;
            _sBookmark = tagList.TagSBookmark;
        }

        public IEnumerable<TextSplitterTempData> Split(TextSplitterTempData textSplitterTempData)
        {

            // Bgm and chapter items pass through as the only item.
            if (textSplitterTempData.IsFinal)
            {
                yield return textSplitterTempData;
                yield break;
            }

            var orig = SplitSAnime(textSplitterTempData.Original).ToList();
            var read = SplitSAnime(new StringSegment(textSplitterTempData.Read)).ToList();
            // The original and the read text can give different piece counts. The loop still walks
            // the original pieces, and a read piece past the end of the read list is null.
            if (orig.Count != read.Count)
            {
                _logger.Debug($"orig.Count != read.Count.\r\n{orig.ToLines()}\r\n{read.ToLines()} ");
            }
            // The last animation item made in this call; its index seeds the next one, so
            // numbering restarts for each input item.
            TextSplitterTempData prev = null;
            for (var i = 0; i < orig.Count; i++)
            {
                var s = orig.Count > i ? orig[i] : null;
                var v = read.Count > i ? read[i] : null;

                // The tag test runs on the original piece, not on the read one.
                if (_sAnime.IsMatch(s.SubString()))
                {
                    var data = CreateSAnime(s, v, prev, textSplitterTempData);
                    if (data != null)
                    {
                        prev = data;
                        yield return data;
                    }
                }
                else if (_sBookmark.IsMatch(s.SubString()))
                {
                    var data = CreateSBookmark(s, v, textSplitterTempData);
                    if (data != null)
                    {
                        yield return data;
                    }
                }
                else
                {
                    // Keeps the parent's caption, flags and data; only the segment and the read
                    // text change, and a missing read piece gives an empty read.
                    yield return new TextSplitterTempData(s, v?.SubString() ?? "", textSplitterTempData);
                }
            }
        }

        private IEnumerable<StringSegment> SplitSAnime(StringSegment stringSegment)
        {
            // Each tag split cuts before every tag, so a tag piece starts with its tag; empty or
            // whitespace-only pieces are dropped from both lists alike.
            return _sAnime.SplitBeforeTag(stringSegment)
                .SelectMany(x => _sBookmark.SplitBeforeTag(x))
                .Where(x => x.Any)
                .Where(x => !string.IsNullOrWhiteSpace(x.SubString()));
            
        }

        /// <summary>
        /// アニメーション情報付きのデータを作成する。
        /// </summary>
        /// <param name="orig">原文</param>
        /// <param name="read">発声予定テキスト</param>
        /// <param name="prev">direct前</param>
        /// <param name="parent"></param>
        /// <returns>例外が発生したらnull。</returns>
        private TextSplitterTempData CreateSAnime(StringSegment orig, StringSegment read, TextSplitterTempData prev, TextSplitterTempData parent)
        {
            // Any exception is logged and gives null; Split then drops this piece and leaves prev
            // unchanged.
            try
            {
                var value = _sAnime.GetFirstValue(read?.SubString() ?? "");
                // With a forced caption, the whole parent segment and the parent caption are kept
                // instead of this piece and its tag-stripped text.
                var splitted = parent.ForceCaption ? parent.Original : orig;

                _deleteAll = _sAnime.DeleteAll(read?.SubString() ?? "");
                var hogeOrNull = _deleteAll;
                var caption = parent.ForceCaption ? parent.Caption : _deleteAll;
                var data = GetSAnimeData(value, prev);

                return new TextSplitterTempData(splitted,hogeOrNull, caption, data, parent);
            }
            catch (Exception e)
            {
                _logger.Error(e, "アニメーション情報が正常に取得できませんでした。");
                return null;
            }
        }

        private SAnimeData GetSAnimeData(int? value, TextSplitterTempData prev)
        {

            // Worked cases: no prev and tag value 3 gives index 0 and value 3; no prev and no
            // value gives index -1, value -1 and IsSlideStart true; prev index 2 and no value
            // gives index 3 and value 0.
            if (prev == null) return value.HasValue ? new SAnimeData(0, value.Value, false) : new SAnimeData(-1, -1, true);
            return value.HasValue ? new SAnimeData(prev.SAnimeData.Index + 1, value.Value, false) : new SAnimeData(prev.SAnimeData.Index + 1, 0, false);
        }

        private TextSplitterTempData CreateSBookmark(StringSegment orig, StringSegment read, TextSplitterTempData parent)
        {
            try
            {
                // Same forced-caption rule as for animation pieces; any exception here is logged
                // and the piece is dropped by Split.
                var splitted = parent.ForceCaption ? parent.Original : orig;
                _deleteAll = _sBookmark.DeleteAll(read.SubString());
                var hogeOrNull = _deleteAll;
                var caption = parent.ForceCaption ? parent.Caption : _deleteAll;
                var data = GetSBookMarkData(read);

                return new TextSplitterTempData(splitted, hogeOrNull, caption, data, parent);
            }
            catch (Exception e)
            {
                _logger.Error(e, "ブックマーク情報が正常に取得できませんでした。");
                return null;
            }
        }

        private SBookMarkData GetSBookMarkData(StringSegment read)
        {
            // Shape id and position are both parsed from the read text of the bookmark piece.
            var text = read.SubString();

            var shape = _sBookmark.GetShapeId(text);
            var pos = _sBookmark.GetPosition(text);

            return new SBookMarkData(shape, pos);
          
        }
    }
}
