/*
 * Supplies the narration for the end of a slide: the slide's end blocks are the text to read, and
 * every earlier slide plus this slide's start and effects form the preceding context.
 */
using System.Collections.Generic;
using System.Linq;
using Cydevex.RealNarrators.SlideEditing;
using Cydevex.RealNarrators.TextProcessing;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
	class SlideEndPlaySource : INarrationPlaySource
	{
		public SlideEndPlaySource(SlideEmbedInfo slideEmbedInfo, List<SlideEmbedInfo> befores)
		{
			SlideEmbedInfo = slideEmbedInfo;
			Befores = befores;
		}

		public SlideEmbedInfo SlideEmbedInfo { get; }
		public List<SlideEmbedInfo> Befores { get; }

		public IEnumerable<IReadingInfo> GetReadingInfos()
		{
			return SlideEmbedInfo.SlideEnd
				.SelectMany(x => x.Narration);
		}


		public IEnumerable<IReadingInfo> GetPreviousReadingInfos()
		{

			// Befores slides come first, then this slide's start, then all its effects; SlideEnd
			// is left out because it is the current reading.
			return EnumerableEx.Concat(
				Befores.SelectMany(Selector),
				SlideEmbedInfo.SlideStart.Narration,
				SlideEmbedInfo.Effects.SelectMany(x => x.Narration)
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
