/*
 * Keeps a caption window docked to the top or bottom edge of a parent rectangle and sized to fit
 * the text in an AvalonEdit editor. Three inputs share one path: a change to the parent rectangle,
 * to the caption position or to the editor's document height calls ResultSelector with the latest
 * values of the other two, then passes the result to SetWindowRect. The editor's height is watched
 * through a subscription that is replaced whenever a new editor is assigned. Nothing moves until
 * the behavior is attached, because the window's dispatcher is captured at that point.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Rendering;
using Microsoft.Xaml.Behaviors;
using Reactive.Bindings.ObjectExtensions;
using Cydevex.RealNarrators.ViewModels;

namespace Cydevex.RealNarrators.Behavior
{
    internal class CaptionWindowBehavior : Behavior<Window>
    {
        /// <summary>
        /// Captured in OnAttached; while it is null, SetWindowRect does nothing.
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// Subscription to the current editor's DocumentHeight; it is disposed and replaced on each
        /// editor change.
        /// </summary>
        private IDisposable documentHeight;

        public CaptionWindowBehavior()
        {
        }

        public static readonly DependencyProperty ParentWindowRectProperty =
            DependencyProperty.Register("ParentWindowRect", typeof(Rect), typeof(CaptionWindowBehavior), new FrameworkPropertyMetadata(default(Rect), ParentWindowRectChanged));

        public Rect ParentWindowRect
        {
            get => (Rect)GetValue(ParentWindowRectProperty);
            set => SetValue(ParentWindowRectProperty, value);
        }

        private static void ParentWindowRectChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is CaptionWindowBehavior behavior && e.NewValue is Rect rect)
                behavior.ParentWindowRectChanged(rect);
        }

        private void ParentWindowRectChanged(Rect parentRect)
        {
            // Before an editor is set, a document height of 0 is used, which gives the minimum
            // height of 40.
            var rect = ResultSelector(parentRect, CaptionPosition, TextEditor?.TextArea?.TextView?.DocumentHeight ?? 0);
            SetWindowRect(rect);
        }

        public static readonly DependencyProperty CaptionPositionProperty =
            DependencyProperty.Register("CaptionPosition", typeof(RealtimeSlideShowCaptionPosition),
                typeof(CaptionWindowBehavior),
                new FrameworkPropertyMetadata(RealtimeSlideShowCaptionPosition.BottomHorizontal, CaptionPositionChanged));

        public RealtimeSlideShowCaptionPosition CaptionPosition
        {
            get => (RealtimeSlideShowCaptionPosition)GetValue(CaptionPositionProperty);
            set => SetValue(CaptionPositionProperty, value);
        }

        private static void CaptionPositionChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is CaptionWindowBehavior behavior && e.NewValue is RealtimeSlideShowCaptionPosition position)
                behavior.CaprionPositionChanged(position);
        }

        private void CaprionPositionChanged(RealtimeSlideShowCaptionPosition position)
        {
            var rect = ResultSelector(ParentWindowRect, position, TextEditor?.TextArea?.TextView?.DocumentHeight ?? 0);
            SetWindowRect(rect);
        }

        public static readonly DependencyProperty TextEditorProperty =
            DependencyProperty.Register("TextEditor", typeof(TextEditor),
                typeof(CaptionWindowBehavior),
                new FrameworkPropertyMetadata(null, TextEditorChanged));

        public TextEditor TextEditor
        {
            get => (TextEditor)GetValue(TextEditorProperty);
            set => SetValue(TextEditorProperty, value);
        }

        private static void TextEditorChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Only a non-null TextEditor triggers a resubscription; any other new value leaves the
            // existing subscription in place.
            if (dependencyObject is CaptionWindowBehavior behavior && e.NewValue is TextEditor newTextEditor)
            {
                if (e.OldValue is TextEditor oldTextEditor)
                    behavior.TextEditorChanged(newTextEditor, oldTextEditor);
                else
                    behavior.TextEditorChanged(newTextEditor, null);
            }
        }

        private void TextEditorChanged(TextEditor newTextEditor, TextEditor oldTextEditor)
        {
            var textView = newTextEditor?.TextArea?.TextView;

            if (textView != null)
            {
                // Disposing the previous subscription first stops the old editor's height from
                // still resizing the window.
                documentHeight?.Dispose();
                documentHeight = null;

                documentHeight = textView.ObserveEveryValueChanged(x => x.DocumentHeight)
                    .Subscribe(OnDocumentHeightChanged);
            }
        }

        private void OnDocumentHeightChanged(double obj)
        {
            var rect = ResultSelector(ParentWindowRect, CaptionPosition, obj);
            SetWindowRect(rect);
        }

        /// <summary>
        /// An all-NaN rectangle means the window should stay where it is, and it is returned when
        /// nothing is attached or in Free mode. Otherwise the height is the text height plus 40 (30
        /// + 5 + 5), capped at the window's MaxHeight, and the width matches the parent.
        /// </summary>
        private Rect ResultSelector(Rect rect, RealtimeSlideShowCaptionPosition mode, double docHeight)
        {
            if (AssociatedObject == null)
                return new Rect(double.NaN, double.NaN, double.NaN, double.NaN);

            if (mode == RealtimeSlideShowCaptionPosition.Free)
                return new Rect(double.NaN, double.NaN, double.NaN, double.NaN);

            // Example: a document height of 60 gives 100, and with a MaxHeight of 80 the result is
            // 80.
            var height = 30 + docHeight + 5 + 5;
            height = Math.Min(height, AssociatedObject.MaxHeight);

            if (mode == RealtimeSlideShowCaptionPosition.TopHorizontal)
                return new Rect(new Point(rect.Left, rect.Top), new Size(rect.Width, height));

            // Every mode other than Free and TopHorizontal lands here, including the default
            // BottomHorizontal. With a parent of (0, 0, 1920, 1080) and a height of 100, the
            // window goes to (0, 980) with size 1920 x 100.
            return new Rect(new Point(rect.Left, rect.Bottom - height), new Size(rect.Width, height));
        }

        private void SetWindowRect(Rect rect)
        {
            // An all-NaN rectangle from ResultSelector stops here, so Free mode keeps the window's
            // current bounds.
            if (double.IsNaN(rect.Left) ||
                double.IsNaN(rect.Top) ||
                double.IsNaN(rect.Width) ||
                double.IsNaN(rect.Height))
                return;

            if (_dispatcher == null)
                return;

            if (AssociatedObject == null)
                return;

            // Invoke runs the four setters synchronously on the window's own thread, whichever
            // thread raised the change.
            _dispatcher.Invoke(() =>
            {
                AssociatedObject.Left = rect.Left;
                AssociatedObject.Top = rect.Top;
                AssociatedObject.Width = rect.Width;
                AssociatedObject.Height = rect.Height;
            });
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            _dispatcher = AssociatedObject.Dispatcher;
            if (documentHeight == null && TextEditor != null)
                TextEditorChanged(TextEditor, null);
        }

        protected override void OnDetaching()
        {
            documentHeight?.Dispose();
            documentHeight = null;
            base.OnDetaching();
        }
    }
}
