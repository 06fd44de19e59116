/*
 * Inserts each string from EditBookMarkMessageService's static Input event into the attached
 * AvalonEdit editor for as long as the behavior stays attached.
 */
using System.Windows.Controls;
using ICSharpCode.AvalonEdit;
using Microsoft.Xaml.Behaviors;
using NLog;
using Cydevex.RealNarrators.Services;

namespace Cydevex.RealNarrators.Behavior
{
    internal class AvalonEditBookMarkInputReceiverBehavior : Behavior<TextEditor>
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        protected override void OnAttached()
        {
            base.OnAttached();

            EditBookMarkMessageService.Input += EditBookMarkMessageServiceOnInput;
        }


        protected override void OnDetaching()
        {
            EditBookMarkMessageService.Input -= EditBookMarkMessageServiceOnInput;

            base.OnDetaching();
        }


        private void EditBookMarkMessageServiceOnInput(object sender, string e)
        {
            _logger.Trace($"Inputting bookmark {e}.");

            // Writes at the caret and replaces any current selection; with nothing selected it is
            // a plain insert at the caret position.
            AssociatedObject.SelectedText = e;

            AssociatedObject.Focus();
        }
    }
}
