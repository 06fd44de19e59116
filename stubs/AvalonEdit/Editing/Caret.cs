/*
 * Stand-in for AvalonEdit's Caret (the library is not served here): raises PositionChanged when
 * the TextBox's caret index moves.
 */
using System;

namespace ICSharpCode.AvalonEdit.Editing
{
    public sealed class Caret
    {
        private readonly TextArea _textArea;
        private int _offset;

        internal Caret(TextArea textArea)
        {
            _textArea = textArea;
        }

        public event EventHandler PositionChanged;

        internal void Update()
        {
            if (_offset == _textArea.CaretIndex) { return; }
            _offset = _textArea.CaretIndex;
            PositionChanged?.Invoke(_textArea, EventArgs.Empty);
        }
    }
}
