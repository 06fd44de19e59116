/*
 * Draws a reading-position highlight in an AvalonEdit TextEditor by inserting a
 * ReadingHighlightLayer directly above the editor's selection layer. The property-changed
 * callbacks push the bound ReadingHighlightPosition segment and Brush into that layer. Each change
 * then invalidates the selection layer so the editor redraws. A null brush falls back to a shared
 * yellow default.
 */
using System.Windows;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Rendering;

namespace Cydevex.RealNarrators.Behavior
{
    public class AvalonEditReadingHighlightBehavior : Behavior<TextEditor>
    {
        /// <summary>
        /// Shared by every instance. It serves both as the Brush property default and as the
        /// replacement for a null brush.
        /// </summary>
        private static readonly Brush defaultBrush = new SolidColorBrush(Colors.Yellow);

        private static void BrushChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as AvalonEditReadingHighlightBehavior;
            // The 'as' casts give null for any other owner type or a non-Brush value. A null brush
            // is then replaced by the default.
            behavior?.ReadingHighlightBrushPropertyChanged(e.NewValue as Brush);
        }
        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        private static void ReadingHighlightPositionPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as AvalonEditReadingHighlightBehavior;
            behavior?.ReadingHighlightPositionPropertyChanged(e.NewValue as StringSegment);
        }
        public StringSegment ReadingHighlightPosition
        {
            get { return (StringSegment)GetValue(ReadingHighlightPositionProperty); }
            set { SetValue(ReadingHighlightPositionProperty, value); }
        }
        public static readonly DependencyProperty ReadingHighlightPositionProperty =
            DependencyProperty.Register(
            "ReadingHighlightPosition",
            typeof(StringSegment),
            typeof(AvalonEditReadingHighlightBehavior),
            new FrameworkPropertyMetadata(null, ReadingHighlightPositionPropertyChangedCallback));

        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register(
            "Brush",
            typeof(Brush),
            typeof(AvalonEditReadingHighlightBehavior),
            new FrameworkPropertyMetadata(defaultBrush, BrushChangedCallback));

        #region Behavior

        /// <summary>
        /// Exists from OnAttached onwards. The brush callback only touches it once it has been
        /// created.
        /// </summary>
        private ReadingHighlightLayer readingHighlightLayer;
        protected override void OnAttached()
        {
            base.OnAttached();
            readingHighlightLayer = new ReadingHighlightLayer(AssociatedObject.TextArea);
            // A brush may already be bound before attaching, so its current value is copied in
            // here. Later changes arrive through BrushChangedCallback.
            readingHighlightLayer.HighlightBrush = Brush ?? defaultBrush;
            // LayerInsertionPosition.Above places the highlight over the selection rendering.
            AssociatedObject.TextArea.TextView.InsertLayer(readingHighlightLayer, KnownLayer.Selection, LayerInsertionPosition.Above);
        }
        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        #endregion

        private void ReadingHighlightPositionPropertyChanged(StringSegment stringSegment)
        {
            // The layer draws whatever segment it is given, including null. The invalidation that
            // follows makes the change visible.
            readingHighlightLayer.StringSegment = stringSegment;
            UpdateLayer();
        }

        private void ReadingHighlightBrushPropertyChanged(Brush brush)
        {
            if (brush == null)
            {
                brush = defaultBrush;
            }
            if (readingHighlightLayer != null)
            {
                readingHighlightLayer.HighlightBrush = brush;
            }
            UpdateLayer();
        }

        private void UpdateLayer()
        {
            // The null-conditional chain makes this do nothing while there is no editor, for
            // example when the brush changes before attaching.
            AssociatedObject?.TextArea?.TextView?.InvalidateLayer(KnownLayer.Selection);
        }
    }
}
