/*
 * Records the outcome of embedding one slide. Its items are the per-block animation results,
 * alongside the slide id, transition, duration, optional chapter and a skipped flag.
 * GetTotalAnimationLength sums the block durations, and Dump uses that sum to lay the slide and
 * its blocks out on a timeline in XML starting at a given offset.
 */
using Cydevex.RealNarrators.PptApp.Edit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace Cydevex.RealNarrators.SlideEditing
{
    public class SlideEmbedResult : Collection<AnimationBlockEmbedResult>
    {
        public SlideEmbedResult(IList<AnimationBlockEmbedResult> list, uint slideId, SlideTransitionInfo transision, TimeSpan duration, ChapterInfo chapterInfo = null)
            : base(list)
        {
            SlideId = slideId;
            Transision = transision;
            Duration = duration;
            ChapterInfo = chapterInfo;
            Skipped = false;
        }

        /// <summary>
        /// Marks a skipped slide: the collection is empty, the transition is a default instance and
        /// no chapter is set.
        /// </summary>
        public SlideEmbedResult(uint slideId, TimeSpan duration)
        {
            SlideId = slideId;
            Duration = duration;
            Transision = new SlideTransitionInfo();
            ChapterInfo = null;
            Skipped = true;
        }

        public uint SlideId { get; }

        public SlideTransitionInfo Transision { get; }

        public System.TimeSpan Duration { get; }

        public ChapterInfo ChapterInfo { get; }
        public bool Skipped { get; }

        public TimeSpan GetTotalAnimationLength()
        {
            TimeSpan length = TimeSpan.Zero;
            foreach (AnimationBlockEmbedResult item in this)
            {
                length += item.GetDuration();
            }

            return length;
        }

        /// <summary>
        /// The slide starts at offset and ends after the transition plus all block durations; the
        /// Duration property is not used here. For example, with offset 10s, a 1s transition and
        /// blocks of 2s and 3s, the blocks start at 11s and 13s and the slide ends at 16s.
        /// </summary>
        public XElement Dump(TimeSpan offset)
        {
            var element = new XElement(XNamespace.None.GetName("slide"));
            element.SetAttributeValue(XNamespace.None.GetName("slideId"), SlideId);
            element.SetAttributeValue(XNamespace.None.GetName("blockCount"), Count);
            element.SetAttributeValue(XNamespace.None.GetName("start"), offset);
            element.SetAttributeValue(XNamespace.None.GetName("end"),
                              offset + Transision.Length + GetTotalAnimationLength());
            var ofs = Transision.Length;
            foreach (var info in this)
            {
                element.Add(info.Dump(offset + ofs));
                ofs += info.GetDuration();
            }

            return element;
        }
    }
}
