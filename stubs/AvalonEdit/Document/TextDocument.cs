/*
 * Stand-in for AvalonEdit's TextDocument (the library is not served here): the text of an editor,
 * with a change event and an UndoStack that tells whether the text is the one marked as original.
 */
using System;
using System.ComponentModel;

namespace ICSharpCode.AvalonEdit.Document
{
    public sealed class TextDocument : INotifyPropertyChanged
    {
        private string _text;

        public TextDocument() : this(string.Empty)
        {
        }

        public TextDocument(string initialText)
        {
            _text = initialText ?? string.Empty;
            UndoStack = new UndoStack(this);
        }

        public event EventHandler TextChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public UndoStack UndoStack { get; }

        public string Text
        {
            get => _text;
            set
            {
                value ??= string.Empty;
                if (_text == value) { return; }
                _text = value;
                UndoStack.Update();
                TextChanged?.Invoke(this, EventArgs.Empty);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
            }
        }
    }
}
