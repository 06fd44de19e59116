/*
 * Stand-in for AvalonEdit's TextArea (the library is not served here): a multi-line WPF TextBox
 * with AvalonEdit's Caret, Selection and TextView members.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
    public class TextArea : TextBox
    {
        private int _selectionStart;
        private int _selectionLength;

        public TextArea()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            TextWrapping = TextWrapping.Wrap;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Caret = new Caret(this);
            TextView = new TextView(this);
            base.SelectionChanged += OnTextBoxSelectionChanged;
        }

        public Caret Caret { get; }

        public TextView TextView { get; }

        /// <summary>Raised when the selected range changes (not on every caret move).</summary>
        public new event EventHandler SelectionChanged;

        public Selection Selection
        {
            get => Selection.Create(this, SelectionStart, SelectionStart + SelectionLength);
            set => Select(value.StartOffset, value.EndOffset - value.StartOffset);
        }

        private void OnTextBoxSelectionChanged(object sender, RoutedEventArgs e)
        {
            Caret.Update();
            if (_selectionStart == SelectionStart && _selectionLength == SelectionLength) { return; }
            _selectionStart = SelectionStart;
            _selectionLength = SelectionLength;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
