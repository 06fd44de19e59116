/*
 * Stand-in for AvalonEdit's UndoStack (the library is not served here). IsOriginalFile is true
 * while the document's text equals the text it had when MarkAsOriginalFile was last called (a new
 * document counts as original). The edit history itself is kept by the editor's TextBox;
 * ClearAll tells the editor to empty it.
 */
using System;
using System.ComponentModel;

namespace ICSharpCode.AvalonEdit.Document
{
    public sealed class UndoStack : INotifyPropertyChanged
    {
        private readonly TextDocument _document;
        private string _originalText;
        private bool _isOriginalFile = true;

        internal UndoStack(TextDocument document)
        {
            _document = document;
            _originalText = document.Text;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal event EventHandler Cleared;

        public bool IsOriginalFile
        {
            get => _isOriginalFile;
            private set
            {
                if (_isOriginalFile == value) { return; }
                _isOriginalFile = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsOriginalFile)));
            }
        }

        public void MarkAsOriginalFile()
        {
            _originalText = _document.Text;
            Update();
        }

        public void DiscardOriginalFileMarker()
        {
            _originalText = null;
            Update();
        }

        public void ClearAll()
        {
            Cleared?.Invoke(this, EventArgs.Empty);
        }

        internal void Update()
        {
            IsOriginalFile = _originalText != null && _originalText == _document.Text;
        }
    }
}
