/*
 * Puts each string from EditBgmMessageService's static Input event at the start of the attached
 * AvalonEdit editor, subscribing on attach and unsubscribing on detach.
 */
using System.Windows.Controls;
using ICSharpCode.AvalonEdit;
using Microsoft.Xaml.Behaviors;
using NLog;
using Cydevex.RealNarrators.Services;

namespace Cydevex.RealNarrators.Behavior
{
    internal class AvalonEditBgmInputReceiverBehavior : Behavior<TextEditor>
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        protected override void OnAttached()
        {
            base.OnAttached();

            EditBgmMessageService.Input += EditBgmMessageServiceOnInput;
        }


        protected override void OnDetaching()
        {
            EditBgmMessageService.Input -= EditBgmMessageServiceOnInput;

            base.OnDetaching();
        }


        private void EditBgmMessageServiceOnInput(object sender, string e)
        {
            _logger.Trace($"Inputting bgm {e}.");

            // Collapsing the selection to offset 0 makes the next assignment insert the text there
            // instead of replacing whatever the user had selected.
            AssociatedObject.Select(0, 0);

            AssociatedObject.SelectedText = e;

            AssociatedObject.Focus();
        }
    }
}
