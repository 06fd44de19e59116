/*
 * Holds the per-animation and per-bookmark outcomes of embedding one effect block, and writes them
 * as a block XML element for inspection. The block spans from the given offset to that offset plus
 * its longest animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Cydevex.RealNarrators.SlideEditing
{
    public class AnimationBlockEmbedResult
    {
        public AnimationBlockEmbedResult(
            IList<AnimationEmbedResult> animations,
            IList<BookmarkEmbedResult> bookmarks)
        {
            Animations = animations;
            Bookmarks = bookmarks;
        }

        public IList<AnimationEmbedResult> Animations { get; }
        public IList<BookmarkEmbedResult> Bookmarks { get; }

        /// <summary>
        /// The block's length is its longest animation, because every animation in the block starts
        /// at the same offset. Enumerable.Max throws when Animations is empty.
        /// </summary>
        public TimeSpan GetDuration() => Animations.Select(x => x.Length).Max();

        public XElement Dump(TimeSpan offset)
        {
            var element = new XElement(XNamespace.None.GetName("block"));
            element.SetAttributeValue(XNamespace.None.GetName("animationCount"), Animations.Count);
            element.SetAttributeValue(XNamespace.None.GetName("start"), offset);
            element.SetAttributeValue(XNamespace.None.GetName("end"), offset + GetDuration());
            foreach (var anim in Animations)
            {
                element.Add(anim.Dump(offset));
            }

            return element;
        }
    }
}
