/*
 * Lets a view model close its window without touching the view. The view model calls Request on
 * a WindowCloseRequester bound to this behavior; the requester raises Close and the behavior
 * closes the window (the non-dialog sibling of DialogCloseBehavior).
 */
using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Cydevex.RealNarrators.Behavior
{
    internal class WindowCloseBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty WindowCloseRequesterProperty =
            DependencyProperty.Register("WindowCloseRequester", typeof(WindowCloseRequester), typeof(WindowCloseBehavior), new FrameworkPropertyMetadata(null, RequesterPropertyChangedCallback));

        public WindowCloseRequester WindowCloseRequester
        {
            get => (WindowCloseRequester)GetValue(WindowCloseRequesterProperty);
            set => SetValue(WindowCloseRequesterProperty, value);
        }

        private static void RequesterPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WindowCloseBehavior behavior)
            {
                if (e.OldValue is WindowCloseRequester oldRequester)
                    oldRequester.Close -= behavior.CloseRequesterOnClose;
                if (e.NewValue is WindowCloseRequester newRequester)
                    newRequester.Close += behavior.CloseRequesterOnClose;
            }
        }

        private void CloseRequesterOnClose(object sender, EventArgs e)
        {
            AssociatedObject?.Close();
        }
    }

    public class WindowCloseRequester
    {
        public event EventHandler Close;

        public void Request()
        {
            Close?.Invoke(this, EventArgs.Empty);
        }
    }
}
