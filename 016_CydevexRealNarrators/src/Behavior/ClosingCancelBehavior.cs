/*
 * Lets a view model refuse the closing of its window: on Closing, the bound IClosingCanceller is
 * asked, and a true answer cancels the close.
 */
using System.ComponentModel;
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Cydevex.RealNarrators.Behavior
{
    internal class ClosingCancelBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty ClosingCancellerProperty =
            DependencyProperty.Register("ClosingCanceller", typeof(IClosingCanceller), typeof(ClosingCancelBehavior), new FrameworkPropertyMetadata(null));

        public IClosingCanceller ClosingCanceller
        {
            get => (IClosingCanceller)GetValue(ClosingCancellerProperty);
            set => SetValue(ClosingCancellerProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Closing += OnClosing;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Closing -= OnClosing;
            base.OnDetaching();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (ClosingCanceller?.CancelClosing?.Invoke(sender) == true)
            {
                e.Cancel = true;
            }
        }
    }
}
