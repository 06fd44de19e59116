/*
 * Rejects text input on a TextBox when the resulting text would not parse as an int.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Cydevex.RealNarrators.Behavior
{
    class IntegerOnlyTextBoxBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewTextInput += this.AssociatedObjectOnPreviewTextInput;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.PreviewTextInput -= this.AssociatedObjectOnPreviewTextInput;
            base.OnDetaching();
        }

        private void AssociatedObjectOnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The typed text is always appended to the end, whatever the caret position. For
            // example, "12" plus "a" gives "12a", which fails and is dropped; a lone "-" also
            // fails.
            var result = int.TryParse(this.AssociatedObject.Text + e.Text, out _);
            e.Handled = !result;
        }
    }
}
