/*
 * Result for a piece with no recognized tag; ToString shows only the Original text.
 */
namespace Cydevex.RealNarrators.TextProcessing
{
    internal class TextSplitResult : IEngineChangeSplitResult
    {
        public override string ToString()
        {
            return "Original: " + Original;
        }

        public string Text { get; set; }
        public string Original { get; set; }
    }
}
