/*
 * Lets callers pass a plain string to ITextSplitter by wrapping it in a StringSegment and
 * forwarding it to Split or SplitNoTranslation with the same cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.TextProcessing
{
    public static class TextSplitterExtension
    {
        public static Task<SplitResult> Split(this ITextSplitter splitter, string text, CancellationToken cancellationToken)
        {
            return splitter.Split(new StringSegment(text),cancellationToken);
        }
        public static Task<SplitResult> SplitNoTranslation(this ITextSplitter splitter, string text, CancellationToken cancellationToken)
        {
            return splitter.SplitNoTranslation(new StringSegment(text), cancellationToken);
        }
    }
}
