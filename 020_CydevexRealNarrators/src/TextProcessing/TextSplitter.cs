/*
 * Turns narration text into a SplitResult by passing it through a fixed chain of splitters: bgm,
 * chapter, translation, caption, then animation and bookmark. Each splitter expands one
 * TextSplitterTempData into several. Bgm and chapter items are final and pass every later stage
 * unchanged. The flat list is then grouped into animation groups and bookmark groups. Each item's
 * read text is cut at engine-change tags, and every part becomes an IReadingInfo. The last bgm and
 * chapter items give the result's bgm and chapter entries.
 */
using NLog;
using NLog.Config;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Tags;
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Translation.Azure;
using Cydevex.RealNarrators.TextProcessing.SlideNote;
using Cydevex.RealNarrators.Voices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity;

namespace Cydevex.RealNarrators.TextProcessing
{
    public class TextSplitter
    {
        private readonly TagList _tagList;

        private readonly ILogger _logger;
        private readonly BgmSplitter _bgmSplitter;
        private readonly ChapterSplitter _chapterSplitter;
        private readonly SAnimeSplitter _sAnimeSplitter;

        private readonly SCaptionSplitter _scaptionSplitter;
        private readonly TranslationSplitter _translationSplitter;

        private readonly VaEngineChangeSplitter _vaEngineChangeSplitter;
        private readonly VaNewLineEngineChangeSplitter _vaNewLineEngineChangeSplitter;
        private readonly ISplitSettings _splitSettings;

        /// <summary>
        /// Marks this constructor for the Unity container. Every sub-splitter is built here from
        /// the same tag list, and the injected logger is kept.
        /// </summary>
        [InjectionConstructor]
        public TextSplitter(TagList tagList, ITranslator translator, ISplitSettings splitSettings, IAzureSettings azureSettings, ILogger logger)
        {
            _tagList = tagList;
            _splitSettings = splitSettings;
            _logger = logger;

            _bgmSplitter = new BgmSplitter(tagList);
            _chapterSplitter = new ChapterSplitter(tagList);
            _scaptionSplitter = new SCaptionSplitter(tagList);
            _translationSplitter = new TranslationSplitter(tagList, translator, azureSettings);
            _sAnimeSplitter = new SAnimeSplitter(tagList);

            _vaEngineChangeSplitter = new VaEngineChangeSplitter(tagList);
            _vaNewLineEngineChangeSplitter = new VaNewLineEngineChangeSplitter(tagList);
        }


        //========
        // split
        //========
        public Task<SplitResult> Split(string text)
        {
            return Split(new StringSegment(text));
        }

        public Task<SplitResult> SplitNoTranslation(string text)
        {
            return SplitNoTranslation(new StringSegment(text));
        }


        public async Task<SplitResult> Split(StringSegment text)
        {

            // Each ToList materialises one stage before the next begins, so each splitter runs
            // over the whole output of the one before it.
            var lists = EnumerableEx.Return(new TextSplitterTempData(text))
                        .SelectMany(_bgmSplitter.Split).ToList()
                        .SelectMany(_chapterSplitter.Split).ToList();

            // Translation runs item by item and awaits each call; ConfigureAwait(false) lets the
            // remaining stages continue off the caller's context.
            var temps = (await SplitTranslation(lists).ConfigureAwait(false))
                        .SelectMany(_scaptionSplitter.Split).ToList().AsReadOnly()
                        .SelectMany(_sAnimeSplitter.Split)
                        .ToList();

            return ToResult(temps);
        }

        public Task<SplitResult> SplitNoTranslation(StringSegment stringSegment)
        {
            // Same stages as Split, but the translation stage takes the synchronous path, and the
            // finished result is wrapped in a completed task.
            var a = EnumerableEx.Return(new TextSplitterTempData(stringSegment));
            var b = a.SelectMany(_bgmSplitter.Split).ToList();
            var c = b.SelectMany(_chapterSplitter.Split).ToList();
            var d = SplitNoTranslation(c);
            var e = d.SelectMany(_scaptionSplitter.Split).ToList().AsReadOnly();
            var f = e.SelectMany(_sAnimeSplitter.Split).ToList();
            return Task.FromResult(ToResult(f));

        }

        //============
        // translation
        //============
        private async Task<IReadOnlyList<TextSplitterTempData>> SplitTranslation(IEnumerable<TextSplitterTempData> data)
        {
            var ret = new List<TextSplitterTempData>();
            foreach (var result in data)
            {
                // Final items skip translation; any other item may expand into several.
                if (result.IsFinal)
                {
                    ret.Add(result);
                }
                else
                {
                    var tr = await _translationSplitter.SplitTranslation(result).ConfigureAwait(false);
                    ret.AddRange(tr);
                }
            }
            return ret;
        }

        private IReadOnlyList<TextSplitterTempData> SplitNoTranslation(IEnumerable<TextSplitterTempData> data)
        {
            var ret = new List<TextSplitterTempData>();
            foreach (var result in data)
            {
                if (result.IsFinal)
                {
                    ret.Add(result);
                }
                else
                {
                    // Runs the translation splitter's path without a translator call; its output
                    // replaces the item in order.
                    var tr = _translationSplitter.SplitNoTranslation(result);
                    ret.AddRange(tr);
                }
            }
            return ret;
        }

        //=========
        // result
        //=========
        private SplitResult ToResult(IReadOnlyList<TextSplitterTempData> temps)
        {
            // Animation and bookmark lists come from one pass over the items.
            var (sanimeList, boomMarks) = GetResultAB(temps);

            var ret = new SplitResult(sanimeList, boomMarks)
            {
                BgmSplitItem = GetResultBgm(temps),
                ChapterSplitItem = GetResultChapter(temps)
            };

            return ret;

        }

        private BgmSplitItem GetResultBgm(IReadOnlyList<TextSplitterTempData> temps)
        {
            // When there are several bgm items, only the last one counts; none gives null.
            var last = temps.LastOrDefault(x => x.IsBgm);
            return last == null ? null : new BgmSplitItem(last.BgmData.BgmFile, last.BgmData.BgmVolume, last.BgmData.BgmLength);
        }

        private ChapterSplitItem GetResultChapter(IReadOnlyList<TextSplitterTempData> temps)
        {
            // Same rule for chapters: the last chapter item wins, and none gives null.
            var last = temps.LastOrDefault(x => x.IsChapter);
            return last == null ? null : new ChapterSplitItem(last.ChapterData.Name);
        }

        /// <summary>
        /// アニメーション情報とブックマーク情報を取得し、データに格納する。
        /// </summary>
        /// <param name="temps"></param>
        /// <returns></returns>
        private (List<AnimationSplitItem>, List<BookMarkSplitItem> SBookMarks) GetResultAB(IReadOnlyList<TextSplitterTempData> temps)
        {
            // Each node is one group: a list of consecutive items that follow one animation tag or
            // one bookmark tag.
            var anime = new LinkedList<List<TextSplitterTempData>>();
            var bookMark = new LinkedList<List<TextSplitterTempData>>();

            // Decides where untagged items go: true sends them to the current animation group and
            // false to the current bookmark group. It starts true, so items before any tag form an
            // animation group whose head has no SAnimeData.
            var isA = true;
            foreach (var s in temps)
            {
                if (s.IsFinal)
                {
                    // Bgm and chapter items are left out of both groups.
                    continue;
                }

                if (s.SAnimeData != null)
                {
                    isA = true;
                    anime.AddLast(new List<TextSplitterTempData>());
                }

                // This check runs after the animation check, so an item with both kinds of data
                // ends up in a new bookmark group.
                if (s.SBookMarkData != null)
                {
                    bookMark.AddLast(new List<TextSplitterTempData>());
                    isA = false;
                }

                if (isA)
                {
                    // Only true for items that come before the first tag of either kind.
                    if (anime.IsEmpty())
                    {
                        anime.AddLast(new List<TextSplitterTempData>());
                    }

                    anime.Last.Value.Add(s);
                }
                else
                {
                    // bookMark.Last always exists here, because isA becomes false only right after
                    // a bookmark group is added.
                    bookMark.Last.Value.Add(s);
                }
            }

            return (GetResultsA(anime).ToList(), GetResultsB(bookMark).ToList());
        }

        /// <summary>
        /// アニメーション情報
        /// </summary>
        /// <param name="sanimeItems"></param>
        /// <returns></returns>
        private IEnumerable<AnimationSplitItem> GetResultsA(LinkedList<List<TextSplitterTempData>> sanimeItems)
        {
            if (sanimeItems.IsEmpty())
            {
                yield break;
            }

            // The first group's head decides the numbering. A head with no SAnimeData, or with
            // index -1, starts at -1; otherwise groups count from 0. Example: untagged text, tag,
            // tag gives groups -1, 0, 1.
            var head = sanimeItems.First.Value[0];
            var isUnknown = (head.SAnimeData?.Index ?? -1) == -1;
            var realIndex = isUnknown ? -1 : 0;
            foreach (var nodeValue in sanimeItems)
            {
                var ret = GetResult(nodeValue, realIndex);
                yield return ret;
                realIndex++;
            }
        }

        /// <summary>
        /// ブックマーク情報
        /// </summary>
        /// <param name="temps"></param>
        /// <returns></returns>
        private IEnumerable<BookMarkSplitItem> GetResultsB(LinkedList<List<TextSplitterTempData>> temps)
        {
            if (temps.IsEmpty())
            {
                yield break;
            }

            // Bookmark groups with equal shape and position are merged. The key is the first
            // item's data, which is the bookmark item that opened the group.
            var result = temps.GroupBy(x => x[0].SBookMarkData, SBookMarkData.ShapePosComparer);

            foreach (var item in result)
            {
                // Items of all merged groups are joined in their original order.
                var temp = item.SelectMany(x => x).ToList();
                var ret = GetResult(temp, item.Key);
                yield return ret;
            }
        }

        private AnimationSplitItem GetResult(List<TextSplitterTempData> nodeValue, int index)
        {
            // An empty group throws.
            if (nodeValue.IsEmpty())
            {
                throw new ArgumentNullException();
            }

            var head = nodeValue[0];

            var ret = nodeValue.SelectMany(Create).ToList().AsReadOnly();

            // A head with no animation data gives value -1.
            return new AnimationSplitItem(index, head.SAnimeData?.Value ?? -1, ret);
        }

        private BookMarkSplitItem GetResult(IReadOnlyList<TextSplitterTempData> temps, SBookMarkData result)
        {
            if (temps.IsEmpty())
            {
                throw new ArgumentNullException();
            }

            var ret = temps.SelectMany(Create).ToList().AsReadOnly();

            return new BookMarkSplitItem(result.Shape, result.Pos, ret);
        }


        //========
        // Create
        //=========
        private IEnumerable<IReadingInfo> Create(TextSplitterTempData result)
        {
            // The read text is cut at engine-change tags, using the splitter that GetSplitter
            // picks from the current settings on each call.
            var parts = GetSplitter().SplitEngineChange(result.Read);

            foreach (var part in parts)
            {
                // Translated and untranslated items map the parts to different reading-info kinds.
                if (result.IsTranslated)
                {
                    yield return GetTranslatedReadingInfo(part, result);
                }
                else
                {
                    yield return GetReadingInfo(part, result);
                }
            }
        }

        private IEngineChangeSplitter GetSplitter()
        {
            // With caption splitting on, the splitter that also cuts at new lines is used.
            if (_splitSettings.SplitCaption)
            {
                return _vaNewLineEngineChangeSplitter;
            }
            else
            {
                return _vaEngineChangeSplitter;
            }
        }

        #region 翻訳あり
        private IReadingInfo GetTranslatedReadingInfo(IEngineChangeSplitResult splitResult, TextSplitterTempData result)
        {
            var orig = result.Original;
            var read = splitResult.Text;
            var caption = "";
            // A forced caption is used as it is; otherwise the caption is the part's text with all
            // tags removed.
            if (result.ForceCaption)
            {
                caption = result.Caption;
            }
            else
            {
                caption = _tagList.DeleteAllTags(splitResult.Text);
            }

            // Only pause, va and caption-mode parts get their own kind; any other part becomes a
            // TranslatedReadingInfo that carries the item's voice.
            switch (splitResult)
            {
                case SPauseSplitResult value:
                    return new SPauseReadingInfo(orig, read, caption, value.SPauseValue);

                case VaSplitResult value:
                    return new VaReadingInfo(orig, read, caption, value.VaValue);

                case SCaptionModeSplitResult value:
                    return new CaptionModeReadingInfo(orig, read, caption, value.SCaptionModeValue);
            }

            return new TranslatedReadingInfo(orig, read, caption, result.Voice);
        }

        #endregion

        #region 翻訳なし
        private IReadingInfo GetReadingInfo(IEngineChangeSplitResult splitResult, TextSplitterTempData result)
        {

            var orig = result.Original;
            var read = splitResult.Text;
            var caption = "";
            if (result.ForceCaption)
            {
                caption = result.Caption;
            }
            else
            {
                caption = _tagList.DeleteAllTags(splitResult.Text);
            }

            // Untranslated parts also recognise voice-engine change results; a part that matches
            // none of the cases becomes an AutoReadingInfo.
            switch (splitResult)
            {
                case SPauseSplitResult value:
                {
                    return new SPauseReadingInfo(orig, read, caption, value.SPauseValue);
                }

                case VaSplitResult value:
                    return new VaReadingInfo(orig, read, caption, value.VaValue);

                case SVChangeSplitResult value:
                    return new SapiReadingInfo(orig, read, caption, value.EngineType, value.SVChangeValue);

                case VKSplitResult value:
                    return new HitachiReadingInfo(orig, read, caption, value.EngineType, value.VKValue);

                case SCaptionModeSplitResult value:
                    return new CaptionModeReadingInfo(orig, read, caption, value.SCaptionModeValue);
            }


            return new AutoReadingInfo(orig, read, caption);
        }
        #endregion
    }
}
