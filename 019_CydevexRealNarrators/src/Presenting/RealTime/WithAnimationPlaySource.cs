/*
 * Supplies the narration for one animation effect block, with earlier slides, this slide's start
 * and the effects before this block as preceding context.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
	class WithAnimationPlaySource : INarrationPlaySource
	{
		public WithAnimationPlaySource(BlockEmbedInfo blockEmbedInfo, SlideEmbedInfo slideEmbedInfo, List<SlideEmbedInfo> befores)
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
			var effects = SlideEmbedInfo.Effects;
			// Effects are matched by reference: for effects [A, B, C] and block B only A is taken;
			// if the block is not in the list by reference, every effect is taken.
			var effectsBefore = effects.TakeWhile(x => !ReferenceEquals(x, BlockEmbedInfo));
			return EnumerableEx.Concat(
				Befores.SelectMany(Selector),
				SlideEmbedInfo.SlideStart.Narration,
				effectsBefore.SelectMany(x => x.Narration)
			);
		}

		IEnumerable<IReadingInfo> Selector(SlideEmbedInfo arg)
		{
			return EnumerableEx.Concat(
				arg.SlideStart.Narration,
				arg.Effects.SelectMany(x => x.Narration),
				arg.SlideEnd.SelectMany(x => x.Narration)
			);
		}
	}
}
