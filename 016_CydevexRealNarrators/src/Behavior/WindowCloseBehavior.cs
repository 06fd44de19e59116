/*
 * Lets a view model close its window without touching the view: the view model calls Request on
 * a WindowCloseRequester bound to this behavior, and the behavior closes the window.
 */
using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Cydevex.RealNarrators.Behavior
{
    /// <summary>
    /// The behavior never subscribes in OnAttached; the requester's Close event is wired only
    /// through the property-changed callback below, so it follows whatever WindowCloseRequester is
    /// bound, even before the behavior is attached.
    /// </summary>
    internal class WindowCloseBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty WindowCloseRequesterProperty =
            DependencyProperty.Register("WindowCloseRequester", typeof(WindowCloseRequester), typeof(WindowCloseBehavior), new FrameworkPropertyMetadata(null, WindowCloseRequesterPropertyChangedCallback));

        public WindowCloseRequester WindowCloseRequester
        {
            get => (WindowCloseRequester)GetValue(WindowCloseRequesterProperty);
            set => SetValue(WindowCloseRequesterProperty, value);
        }

        /// <summary>
        /// Moves the handler from the old requester to the new one, so after a rebinding only the
        /// current requester can close the window; binding null just removes the handler.
        /// </summary>
        private static void WindowCloseRequesterPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WindowCloseBehavior behavior)
            {
                if (e.OldValue is WindowCloseRequester oldRequester)
                    oldRequester.Close -= behavior.RequesterOnClose;

                if (e.NewValue is WindowCloseRequester newRequester)
                    newRequester.Close += behavior.RequesterOnClose;
            }
        }

        private void RequesterOnClose(object sender, EventArgs e)
        {
            // AssociatedObject is null before attach and after detach, so a request at those times
            // does nothing.
            AssociatedObject?.Close();
        }
    }

    internal class WindowCloseRequester
    {
        public event EventHandler Close;

        /// <summary>
        /// Raises Close synchronously on the caller's thread; with no behavior subscribed the call
        /// does nothing.
        /// </summary>
        public void Request()
        {
            Close?.Invoke(this, EventArgs.Empty);
        }
    }
}
