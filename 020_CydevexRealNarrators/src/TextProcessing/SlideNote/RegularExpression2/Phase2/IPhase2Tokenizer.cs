/*
 * Phase 2 of the note splitter: the text between phase 1 tags is cut at the voice, pause and
 * caption mode tags into readings.
 */
using System.Collections.Generic;
using System.Threading;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase2
{
    public interface IPhase2Tokenizer
    {
        IAsyncEnumerable<IReadingInfo> Tokenize(StringSegment stringSegment, CancellationToken token);
    }
}
