/*
 * Filters typing in a TextBox so that only input keeping the text a valid number is accepted.
 */
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Cydevex.RealNarrators.Behavior
{
    internal class FloatOnlyTextBoxBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewTextInput += AssociatedObjectOnPreviewTextInput;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewTextInput -= AssociatedObjectOnPreviewTextInput;

            base.OnDetaching();
        }

        private void AssociatedObjectOnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var sourceText = AssociatedObject.Text;
            var inputText = e.Text;

            // The typed text is tested as if added at the end of the current text. For example,
            // "12" plus "3" gives "123" and is allowed, and "12" plus "." gives "12.", also allowed.
            var text = sourceText + inputText;

            var isFloat = float.TryParse(text, out _);

            e.Handled = !isFloat;
        }
    }
}
