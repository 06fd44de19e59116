/*
 * Splits one piece's Original text using the chapter tag and yields every resulting segment in
 * turn. ChapterData, built from the tag's name, is attached only to segments the tag recognises.
 * Because Split is an iterator, the work is deferred until the caller iterates.
 */
using Cydevex.RealNarrators.Tags;
using NLog;
using System.Collections.Generic;
using System;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote
{
    internal class ChapterSplitter
    {
        private readonly Logger _logger;
        private readonly TagChapter _tagChapter;
        public ChapterSplitter(TagList tagList)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _tagChapter = tagList.TagChapter;
        }

        public IEnumerable<TextSplitterTempData> Split(TextSplitterTempData text)
        {
            var p = _tagChapter.Split(text.Original);
            foreach (var v in p)
            {
                if (TryGetChapterData(v, out var data))
                {
                    yield return new TextSplitterTempData(v, data);
                }
                else
                {
                    yield return new TextSplitterTempData(v);
                }
            }
        }

        /// <summary>
        /// Returns false with null data when no chapter name can be read from the segment's text,
        /// so Split yields a plain segment instead.
        /// </summary>
        private bool TryGetChapterData(StringSegment text, out ChapterData data)
        {
            if (!_tagChapter.TryGetName(text.SubString(), out var name))
            {
                data = null;
                return false;
            }
            data = new ChapterData(name);
            return true;
        }
        
    }
}
