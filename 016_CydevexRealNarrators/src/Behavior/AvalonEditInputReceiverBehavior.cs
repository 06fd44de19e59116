/*
 * Appends each string from EditMessageService's static Append event to the attached AvalonEdit
 * editor, subscribing on attach and unsubscribing before detach.
 */
using System.Windows.Controls;
using ICSharpCode.AvalonEdit;
using Microsoft.Xaml.Behaviors;
using NLog;
using Cydevex.RealNarrators.Services;

namespace Cydevex.RealNarrators.Behavior
{
    internal class AvalonEditInputReceiverBehavior : Behavior<TextEditor>
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        protected override void OnAttached()
        {
            base.OnAttached();

            EditMessageService.Append += EditMessageServiceOnAppend;
        }


        protected override void OnDetaching()
        {
            EditMessageService.Append -= EditMessageServiceOnAppend;

            base.OnDetaching();
        }


        private void EditMessageServiceOnAppend(object sender, string e)
        {
            _logger.Trace($"Inputting {e}.");

            // Text always goes to the end of the document, whatever the caret or selection, unlike
            // the bgm and bookmark receivers.
            AssociatedObject.AppendText(e);

            AssociatedObject.Focus();
        }
    }
}
