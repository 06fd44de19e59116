/*
 * Lets a view model close a window and set its dialog result without touching the view. The view
 * model calls Request on a DialogCloseRequester bound to this behavior, and the requester raises
 * Close. The behavior then assigns the value to DialogResult and closes the window.
 */
using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Cydevex.RealNarrators.Behavior
{
    internal class DialogCloseBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty DialogCloseRequesterProperty =
            DependencyProperty.Register("DialogCloseRequester", typeof(DialogCloseRequester), typeof(DialogCloseBehavior), new FrameworkPropertyMetadata(null, DialogRequesterPropertyChangedCallback));

        public DialogCloseRequester DialogCloseRequester
        {
            get => (DialogCloseRequester)GetValue(DialogCloseRequesterProperty);
            set => SetValue(DialogCloseRequesterProperty, value);
        }

        private static void DialogRequesterPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DialogCloseBehavior behavior)
            {
                behavior.OnRequesterChanged(e.NewValue as DialogCloseRequester, e.OldValue as DialogCloseRequester);
            }
        }

        private void OnRequesterChanged(DialogCloseRequester newCloseRequester, DialogCloseRequester oldCloseRequester)
        {
            // Unsubscribing from the old requester stops a replaced requester from still closing
            // this window.
            if (oldCloseRequester != null)
                oldCloseRequester.Close -= CloseRequesterOnClose;

            if (newCloseRequester != null)
                newCloseRequester.Close += CloseRequesterOnClose;
        }

        private void CloseRequesterOnClose(object sender, bool? e)
        {
            try
            {
                // WPF throws InvalidOperationException when DialogResult is set on a window not
                // opened with ShowDialog; the catch lets the Close call below run in that case
                // too.
                AssociatedObject.DialogResult = e;
            }
            catch (Exception)
            {
            }

            AssociatedObject.Close();
        }
    }

    internal class DialogCloseRequester
    {
        public event EventHandler<bool?> Close;

        public void Request(bool? value)
        {
            OnClose(value);
        }

        protected virtual void OnClose(bool? value)
        {
            Close?.Invoke(this, value);
        }
    }
}
