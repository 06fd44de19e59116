/*
 * Splits one piece's Original text into segments using the BGM tag, then wraps each segment in a
 * new TextSplitterTempData. BgmData is attached when that segment's text yields a demand, volume
 * and path. Because Split is an iterator, nothing is parsed until the caller enumerates it.
 */
using Cydevex.RealNarrators.Tags;
using NLog;
using System.Collections.Generic;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote
{
    internal class BgmSplitter
    {
        private readonly Logger _logger;
        private readonly TagBgm _tagBgm;
        public BgmSplitter(TagList tagList)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _tagBgm = tagList.TagBgm;
        }

        public IEnumerable<TextSplitterTempData> Split(TextSplitterTempData text)
        {
            var p = _tagBgm.Split(text.Original);
            foreach (var v in p)
            {
                // Segments that aren't recognised as BGM are still yielded, just without data, so
                // no segment of the text is dropped.
                if (TryGetBgmData(v, out var data))
                {
                    yield return new TextSplitterTempData(v, data);
                }
                else
                {
                    yield return new TextSplitterTempData(v);
                }
            }
        }

        private bool TryGetBgmData(StringSegment text, out BgmData data)
        {
            if (_tagBgm.TryGetBgmData(text.SubString(), out var demand, out var volume, out var path))
            {
                data = new BgmData(demand, volume, path);
                return true;
            }
            else
            {
                data = null;
                return false;
            }
        }
        
    }
}
