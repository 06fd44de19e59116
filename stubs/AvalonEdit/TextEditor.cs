/*
 * Stand-in for AvalonEdit's TextEditor (the library is not served here). It shows the text in a
 * plain WPF TextBox (TextArea) and keeps it in step with a TextDocument; layers inserted into the
 * TextView lie over the text. No syntax colouring: SyntaxHighlighting is only kept.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : ContentControl
    {
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register("Document", typeof(TextDocument), typeof(TextEditor),
                new FrameworkPropertyMetadata(null, (d, e) => ((TextEditor)d).OnDocumentChanged((TextDocument)e.OldValue, (TextDocument)e.NewValue)));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(TextEditor),
                new FrameworkPropertyMetadata(false, (d, e) => ((TextEditor)d).TextArea.IsReadOnly = (bool)e.NewValue));

        public static readonly DependencyProperty SyntaxHighlightingProperty =
            DependencyProperty.Register("SyntaxHighlighting", typeof(IHighlightingDefinition), typeof(TextEditor));

        private bool _syncing;

        public TextEditor()
        {
            TextArea = new TextArea();
            TextArea.TextChanged += (s, e) => SyncToDocument();
            var grid = new Grid();
            grid.Children.Add(TextArea);
            grid.Children.Add(TextArea.TextView.LayerPanel);
            Content = grid;
            Document = new TextDocument();
        }

        public TextArea TextArea { get; }

        public TextDocument Document
        {
            get => (TextDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get => (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty);
            set => SetValue(SyntaxHighlightingProperty, value);
        }

        /// <summary>
        /// Setting Text here only replaces the TextBox text, which then flows into the Document.
        /// AvalonEdit's TextEditor.Text setter also moves the caret back to offset 0 and clears the
        /// document's UndoStack; this stub does neither.
        /// </summary>
        public string Text
        {
            get => TextArea.Text;
            set => TextArea.Text = value;
        }

        public int CaretOffset
        {
            get => TextArea.CaretIndex;
            set => TextArea.CaretIndex = value;
        }

        public int SelectionStart
        {
            get => TextArea.SelectionStart;
            set => TextArea.SelectionStart = value;
        }

        public int SelectionLength
        {
            get => TextArea.SelectionLength;
            set => TextArea.SelectionLength = value;
        }

        public string SelectedText
        {
            get => TextArea.SelectedText;
            set => TextArea.SelectedText = value;
        }

        public void Select(int start, int length) => TextArea.Select(start, length);

        public void AppendText(string textData) => TextArea.AppendText(textData);

        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this)
            {
                TextArea.Focus();
            }
        }

        private void OnDocumentChanged(TextDocument oldDocument, TextDocument newDocument)
        {
            if (oldDocument != null)
            {
                oldDocument.TextChanged -= DocumentTextChanged;
                oldDocument.UndoStack.Cleared -= UndoStackCleared;
            }
            if (newDocument != null)
            {
                newDocument.TextChanged += DocumentTextChanged;
                newDocument.UndoStack.Cleared += UndoStackCleared;
                DocumentTextChanged(newDocument, System.EventArgs.Empty);
                UndoStackCleared(newDocument, System.EventArgs.Empty);
            }
        }

        private void DocumentTextChanged(object sender, System.EventArgs e)
        {
            if (_syncing || Document == null || TextArea.Text == Document.Text) { return; }
            _syncing = true;
            try { TextArea.Text = Document.Text; }
            finally { _syncing = false; }
        }

        private void SyncToDocument()
        {
            if (_syncing || Document == null || TextArea.Text == Document.Text) { return; }
            _syncing = true;
            try { Document.Text = TextArea.Text; }
            finally { _syncing = false; }
        }

        /// <summary>The edit history lives in the TextBox: switching undo off and on empties it.</summary>
        private void UndoStackCleared(object sender, System.EventArgs e)
        {
            TextArea.IsUndoEnabled = false;
            TextArea.IsUndoEnabled = true;
        }
    }
}
