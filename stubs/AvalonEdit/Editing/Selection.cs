/*
 * Stand-in for AvalonEdit's Selection (the library is not served here): a range of offsets in a
 * TextArea.
 */
namespace ICSharpCode.AvalonEdit.Editing
{
    public sealed class Selection
    {
        private Selection(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        internal int StartOffset { get; }

        internal int EndOffset { get; }

        public bool IsEmpty => StartOffset == EndOffset;

        public static Selection Create(TextArea textArea, int startOffset, int endOffset)
        {
            return new Selection(startOffset, endOffset);
        }
    }
}
