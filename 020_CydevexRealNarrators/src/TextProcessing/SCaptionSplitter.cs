/*
 * Splits a non-final item into caption-tag values. Each value becomes a child item whose read text
 * is the value's From and whose caption is its To, with ForceCaption set when the value is a
 * forced caption. For translated items, the original and the read text are parsed side by side and
 * paired by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.TextProcessing
{
    internal class SCaptionSplitter
    {
        private readonly ILogger _logger;
        private readonly TagSCaption _sCaption;
        private readonly TagList _tagList;

        public SCaptionSplitter(TagList tagList)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _tagList = tagList;
            _sCaption = _tagList.TagSCaption;
        }
        public IEnumerable<TextSplitterTempData> Split(TextSplitterTempData tempData)
        {
            if (tempData.IsFinal)
            {
                yield return tempData;
                yield break;
            }
            // Translated items must give as many caption values from the read text as from the
            // original, or InvalidOperationException is thrown. The segment comes from the
            // original value, and the text and forced flag come from the read value.
            if (tempData.IsTranslated)
            {
                var t1 = _sCaption.GetValues(tempData.Original).ToList();
                var t2 = _sCaption.GetValues(new StringSegment(tempData.Read)).ToList();
                if (t1.Count != t2.Count) throw new InvalidOperationException();
                for (var i = 0; i < t1.Count; i++)
                {
                    var result = Create(t1[i], t2[i], tempData);
                    yield return result;
                }
            }
            else
            {
                var values = _sCaption.GetValues(tempData.Original);
                foreach (var s in values)
                {
                    var result = Create(s, tempData);
                    yield return result;
                }
            }
        }

        private TextSplitterTempData Create(TagSCaption.Value v, TextSplitterTempData parent)
        {

            // A forced caption makes later stages show this caption instead of stripping tags from
            // the read text.
            if (v.IsForcedCaption())
            {
                return new TextSplitterTempData(v.StringSegment, v.From, v.To, true, parent);
            }
            return new TextSplitterTempData(v.StringSegment, v.From, v.To, false, parent);
        }

        private TextSplitterTempData Create(TagSCaption.Value orig, TagSCaption.Value read, TextSplitterTempData parent)
        {
            if (read.IsForcedCaption())
            {
                return new TextSplitterTempData(orig.StringSegment, read.From, read.To, true, parent);
            }
            return new TextSplitterTempData(orig.StringSegment, read.From, read.To, false, parent);
        }
    }
}
