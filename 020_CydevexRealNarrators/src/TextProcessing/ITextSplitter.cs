/*
 * Splits a slide note into the readings and markers its tags say (RegexTextSplitter2 is the one
 * the program registers).
 */
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.TextProcessing
{
    public interface ITextSplitter
    {
        Task<SplitResult> Split(StringSegment text, CancellationToken cancellation);

        Task<SplitResult> SplitNoTranslation(StringSegment text, CancellationToken cancellation);
    }
}
