/*
 * Builds the narration for one effect block and, separately, everything read before it. That
 * earlier part is every earlier slide in full, then the current slide's start narration, then its
 * effects up to this block. NarrationPlay.Run replays the earlier readings through settings
 * updates, so the block starts with the voice and caption state already in force.
 */
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    internal class AfterAnimationPlaySource : INarrationPlaySource
    {
        public AfterAnimationPlaySource(
            BlockEmbedInfo blockEmbedInfo,
            SlideEmbedInfo slideEmbedInfo,
            List<SlideEmbedInfo> befores)
        {
            BlockEmbedInfo = blockEmbedInfo;
            SlideEmbedInfo = slideEmbedInfo;
            Befores = befores;
        }

        public BlockEmbedInfo BlockEmbedInfo { get; }

        public SlideEmbedInfo SlideEmbedInfo { get; }

        public List<SlideEmbedInfo> Befores { get; }

        public IEnumerable<IReadingInfo> GetReadingInfos()
        {
            return BlockEmbedInfo.Narration;
        }

        public IEnumerable<IReadingInfo> GetPreviousReadingInfos()
        {
            return Befores.SelectMany(Selector)
            .Concat(SlideEmbedInfo.SlideStart.Narration)
            .Concat(SlideEmbedInfo.Effects.TakeWhile(x => !ReferenceEquals(x, BlockEmbedInfo)).SelectMany(x => x.Narration));
        }

        private IEnumerable<IReadingInfo> Selector(SlideEmbedInfo arg)
        {
            return arg.SlideStart.Narration
                .Concat(arg.Effects.SelectMany(x => x.Narration))
                .Concat(arg.SlideEnd.SelectMany(x => x.Narration));
        }
    }
}
