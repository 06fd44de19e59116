/*
 * Supplies the narration for a slide's start block, with the full narration of each earlier slide
 * as the preceding context.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
	class SlideStartPlaySource : INarrationPlaySource
	{
		public SlideStartPlaySource(BlockEmbedInfo slideStart, List<SlideEmbedInfo> befores)
		{
			SlideStartBlock = slideStart;
			Befores = befores;
		}

		public BlockEmbedInfo SlideStartBlock { get; }
		public List<SlideEmbedInfo> Befores { get; }

		public IEnumerable<IReadingInfo> GetReadingInfos()
		{
			return SlideStartBlock.Narration;
		}


		public IEnumerable<IReadingInfo> GetPreviousReadingInfos()
		{

			// Only Befores contributes, since nothing of the current slide comes before its start
			// block; an empty Befores yields an empty sequence.
			return Befores.SelectMany(Selector);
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
