/*
 * The editor layer that AvalonEditReadingHighlightBehavior lays over the text: it paints the
 * part being read aloud (StringSegment) with HighlightBrush, line by line, from the character
 * rectangles of the text area (the AvalonEdit stand-in's text area is a TextBox).
 */
using System;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Editing;

namespace Cydevex.RealNarrators.Behavior
{
    internal class ReadingHighlightLayer : FrameworkElement
    {
        private readonly TextArea _textArea;

        public ReadingHighlightLayer(TextArea textArea)
        {
            _textArea = textArea;
            IsHitTestVisible = false;
            // The layer lies over the text: painted half-transparent, the text stays readable.
            Opacity = 0.4;
        }

        public StringSegment StringSegment { get; set; }

        public Brush HighlightBrush { get; set; } = Brushes.Yellow;

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            var segment = StringSegment;
            var textLength = _textArea.Text?.Length ?? 0;
            if (segment == null || segment.Length <= 0 || segment.Start >= textLength)
            {
                return;
            }

            var end = Math.Min(segment.End, textLength);
            var transform = _textArea.TransformToVisual(this);
            Rect? line = null;
            for (var i = segment.Start; i < end; i++)
            {
                var rect = transform.TransformBounds(Rect.Union(
                    _textArea.GetRectFromCharacterIndex(i), _textArea.GetRectFromCharacterIndex(i, true)));
                if (line is Rect current && Math.Abs(current.Top - rect.Top) < 1)
                {
                    line = Rect.Union(current, rect);
                    continue;
                }

                if (line is Rect done)
                {
                    drawingContext.DrawRectangle(HighlightBrush, null, done);
                }
                line = rect;
            }

            if (line is Rect last)
            {
                drawingContext.DrawRectangle(HighlightBrush, null, last);
            }
        }
    }
}
