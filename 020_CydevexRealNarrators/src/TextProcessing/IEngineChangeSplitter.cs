/*
 * Contract for splitting a string into a sequence of results, each carrying Text and Original
 * strings.
 */
using System.Collections.Generic;

namespace Cydevex.RealNarrators.TextProcessing
{
    internal interface IEngineChangeSplitter
    {
        IEnumerable<IEngineChangeSplitResult> SplitEngineChange(string str);
    }

    internal interface IEngineChangeSplitResult
    {
        string Text { get; }
        string Original { get; }
    }
}
