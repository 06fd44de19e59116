/*
 * Inserts voice tags into an AvalonEdit editor whenever EditTagMessageService raises Input.
 * Attaching subscribes to the static event and detaching unsubscribes, so every attached editor
 * receives every raised tag. A range tag that implements IVoiceTagRange wraps the current
 * selection. Any other tag replaces the selection with its own text. The editor then takes focus.
 */
using ICSharpCode.AvalonEdit;
using Microsoft.Xaml.Behaviors;
using NLog;
using Cydevex.RealNarrators.Services;
using Cydevex.RealNarrators.Tags;


namespace Cydevex.RealNarrators.Behavior
{
    class AvalonEditTagInputReceiverBehavior :Behavior<TextEditor>
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        protected override void OnAttached()
        {
            base.OnAttached();

            // The static event keeps this behavior reachable until OnDetaching removes the
            // handler.
            EditTagMessageService.Input += EditTagMessageServiceOnInput;
        }

        protected override void OnDetaching()
        {
            EditTagMessageService.Input -= EditTagMessageServiceOnInput;
            base.OnDetaching();
        }

        private void EditTagMessageServiceOnInput(object sender, TagInputEventArgs e)
        {
            _logger.Trace($"Inputting tag {e}.");
            if (e.Tag.Type == TagType.Range)
            {
                if (e.Tag is IVoiceTagRange rangeTag)
                {
                    var currentText = AssociatedObject.SelectedText;
                    AssociatedObject.SelectedText = rangeTag.GetText(e.TagValue, currentText);
                }
                else
                { 
                    AssociatedObject.SelectedText = e.Tag.GetText(e.TagValue);
                }
            }
            else
            {
                AssociatedObject.SelectedText = e.Tag.GetText(e.TagValue);
            }
            AssociatedObject.Focus();
        }
    }
}
