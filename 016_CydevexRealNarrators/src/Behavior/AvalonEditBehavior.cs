/*
 * Auto-selects a whole markup tag in an AvalonEdit TextEditor whenever the caret moves or the
 * selection changes. Both editor events lead to SelectTag. When EnableAutoSelect is on, SelectTag
 * either selects the tag around a bare caret or widens a selection that lies inside one tag to
 * that tag's full extent. GetTagSelection first narrows the search to the span between the nearest
 * '<' before the caret and the nearest '>' after it. It then tries each matcher from the bound
 * Rn3TagList over that span and takes the first match whose interior holds the caret. Nothing is
 * selected while Rn3TagList is null.
 */
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using Microsoft.Xaml.Behaviors;
using NLog;
using Cydevex.RealNarrators.Tags;
using System;
using System.Linq;
using System.Windows;

namespace Cydevex.RealNarrators.Behavior
{
    public class AvalonEditBehavior : Behavior<TextEditor>
    {
        #region EnableAutoSelect DependencyProperty
        /// <summary>
        /// Defaults to true, so auto-selection is active unless a binding turns it off.
        /// </summary>
        public static readonly DependencyProperty EnableAutoSelectProperty =
            DependencyProperty.Register("EnableAutoSelect", typeof(bool), typeof(AvalonEditBehavior),
                new FrameworkPropertyMetadata(true));
        public bool EnableAutoSelect
        {
            get => (bool)GetValue(EnableAutoSelectProperty);
            set => SetValue(EnableAutoSelectProperty, value);
        }

        #endregion

        #region Rn3TagList DependencyProperty
        /// <summary>
        /// Supplies the tag matchers. With the default null, GetTagSelection reports no match and
        /// the editor behaves as usual.
        /// </summary>
        public static readonly DependencyProperty Rn3TagListProperty =
            DependencyProperty.Register("Rn3TagList", typeof(TagList), typeof(AvalonEditBehavior),
                new FrameworkPropertyMetadata(null));
        public TagList Rn3TagList
        {
            get => (TagList)GetValue(Rn3TagListProperty);
            set => SetValue(Rn3TagListProperty, value);
        }

        #endregion

        private readonly Logger _logger;

        public AvalonEditBehavior()
        {
            _logger = LogManager.GetCurrentClassLogger();
        }

        #region Behavior

        protected override void OnAttached()
        {
            base.OnAttached();
            // OnDetaching removes both handlers in the same pairs, so neither runs after
            // detaching.
            AssociatedObject.TextArea.Caret.PositionChanged += CaretOnPositionChanged;
            AssociatedObject.TextArea.SelectionChanged += TextAreaOnSelectionChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.TextArea.Caret.PositionChanged -= CaretOnPositionChanged;
            AssociatedObject.TextArea.SelectionChanged -= TextAreaOnSelectionChanged;
            base.OnDetaching();
        }

        #endregion

        private void CaretOnPositionChanged(object sender, EventArgs e)
        {
            SelectTag();
        }

        private void TextAreaOnSelectionChanged(object sender, EventArgs e)
        {
            SelectTag();
        }

        private void SelectTag()
        {
            if (EnableAutoSelect)
            {
                // An empty selection means a bare caret, so the tag is selected outright.
                // Otherwise the existing selection is only widened, and only if it sits inside the
                // tag.
                if (AssociatedObject.TextArea.Selection.IsEmpty)
                {
                    SelectTagCore();
                }
                else
                {
                    ExpandTag();
                }
            }
        }

        private void SelectTagCore()
        {
            var (index, length) = GetTagSelection();
            // GetTagSelection reports "no tag" as (-1, -1), which this test catches.
            if (index < 0 && length < 1) { return; }
            // Selection.Create takes start and end offsets, so the end is index + length. For
            // example, a match at 10 with length 6 selects offsets 10 to 16.
            AssociatedObject.TextArea.Selection = Selection.Create(AssociatedObject.TextArea, index, index + length);
        }

        private void ExpandTag()
        {
            var (index, length) = GetTagSelection();
            if (index < 0 && length < 1) { return; }
            var selectionStart = AssociatedObject.SelectionStart;
            var selectionEnd = selectionStart + AssociatedObject.SelectionLength;

            // A selection that starts before the tag or ends after it reaches past the tag, so it
            // is left unchanged. For example, with a tag at 10..16, a selection of 12..14 becomes
            // 10..16, while 8..14 stays as it is.
            if (selectionStart < index)
            {
                return;
            }
            if (selectionEnd > index + length)
            {
                return;
            }
            AssociatedObject.TextArea.Selection = Selection.Create(AssociatedObject.TextArea, index, index + length);
        }

        private (int index, int length) GetTagSelection()
        {
            var ranges = Rn3TagList;
            if (ranges == null) { return (-1, -1); }
            var text = AssociatedObject.Text;
            // Limits matching to the text between the nearest '<' at or before the caret and the
            // nearest '>' at or after it.
            var (tagStart, tagLength) = GetTagRange(text, AssociatedObject.CaretOffset);
            if (tagStart < 0 || tagLength < 0) { return (-1, -1); }
            // Matchers are tried in the order All() yields them, and the first match that strictly
            // contains the caret wins.
            foreach (var item in ranges.All())
            {
                var m = item.Match(text, tagStart, tagLength);
                // A null result from Match counts as no match.
                if (m?.Success ?? false)
                {
                    if (IsIn(AssociatedObject.CaretOffset, m))
                    {
                        return (m.Index, m.Length);
                    }
                }
            }
            return (-1, -1);
        }

        private bool IsIn(int caret, System.Text.RegularExpressions.Match m)
        {
            // Both comparisons are strict, so a caret at the match's start offset or at its end
            // offset is outside. For example, a match at 10 with length 6 accepts carets 11 to 15.
            bool onRight = caret > m.Index;
            bool onLeft = caret < m.Index + m.Length;
            return onRight && onLeft;
        }

        private void UpdateLayer()
        {
            AssociatedObject.TextArea.TextView.InvalidateLayer(ICSharpCode.AvalonEdit.Rendering.KnownLayer.Selection);
        }

        #region Tag Range

        private static (int, int) GetTagRange(string text, int caret)
        {
            // Returns (-1, -1) for empty text or when either bracket is missing. Otherwise the
            // returned length counts both brackets.
            if (text.Length == 0) { return (-1, -1); }
            // For example, text "ab<tag>cd" with caret 4 gives tagEnd 6, tagStart 2 and length 5.
            // Looking for '>' first means that a caret at the very end of the text returns here,
            // before LastIndexOf is called with that offset.
            var tagEnd = text.IndexOf('>', caret);
            if (tagEnd < 0) { return (-1, -1); }
            var tagStart = text.LastIndexOf('<', caret);
            if (tagStart < 0) { return (-1, -1); }
            return (tagStart, tagEnd - tagStart + 1);
        }

        #endregion
    }
}
