/*
 * Writes a translation into an AvalonEdit editor when EditTranslationMessageService raises Input,
 * subscribing on attach and unsubscribing on detach. Only the To text is used: it replaces the
 * current selection, and focus returns to the editor.
 */
using ICSharpCode.AvalonEdit;
using Microsoft.Xaml.Behaviors;
using NLog;
using Cydevex.RealNarrators.Services;

namespace Cydevex.RealNarrators.Behavior
{
    class AvalonEditTranslationInputReceiverBehavior : Behavior<TextEditor>
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        protected override void OnAttached()
        {
            base.OnAttached();

            EditTranslationMessageService.Input += EditTranslationMessageServiceOnInput;
        }

        protected override void OnDetaching()
        {
            EditTranslationMessageService.Input -= EditTranslationMessageServiceOnInput;
            base.OnDetaching();
        }

        private void EditTranslationMessageServiceOnInput(object sender, TranslationInputEventArgs e)
        {
            _logger.Trace($"Inputting translation {e}.");
            // From and Language appear in the trace through ToString but are not inserted.
            var currentText = e.To;
            AssociatedObject.SelectedText = currentText;
            AssociatedObject.Focus();
        }
    }
}
