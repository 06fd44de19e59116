/*
 * Shows application-wide error and yes/no task dialogs with no owner window. Each is shown modally
 * and disposed before returning. ShowError can carry extra detail text behind an expander;
 * ShowYesNo reports whether Yes was chosen.
 */
using Cydevex.RealNarrators.Properties;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Cydevex.RealNarrators.Services
{
    internal static class GeneralTaskDialogService
    {
        public static void ShowError(string caption, string instructionText, string text)
        {
            ShowError(caption, instructionText, text, null);
        }

        public static void ShowError(string caption, string instructionText, string text, string detail)
        {
            using (var dialog = CreateErrorDialog(caption, instructionText, text, detail))
            {
                dialog.Show();
            }
        }

        public static bool ShowYesNo(string caption, string instructionText, string text)
        {
            using (var dialog = CreateYesNoDialog(caption, instructionText, text))
            {
                // Any result but Yes, including No or closing the dialog, gives false.
                return dialog.Show() == TaskDialogResult.Yes;
            }
        }

        private static TaskDialog CreateErrorDialog(string caption, string instructionText, string text, string detail)
        {
            // The detail sits in an expander below the content, collapsed at first, with resource
            // labels for its collapsed and expanded states.
            return new TaskDialog()
            {
                Icon = TaskDialogStandardIcon.Error,
                StandardButtons = TaskDialogStandardButtons.Ok,
                Caption = caption,
                InstructionText = instructionText,
                Text = text,
                ExpansionMode = TaskDialogExpandedDetailsLocation.ExpandContent,
                DetailsExpanded = false,
                DetailsCollapsedLabel = Resources.GeneralTaskDialogService_DetailsCollapsedLabel,
                DetailsExpandedLabel = Resources.GeneralTaskDialogService_DetailsExpandedLabel,
                DetailsExpandedText = detail,
            };
        }

        private static TaskDialog CreateYesNoDialog(string caption, string instructionText, string text)
        {
            return new TaskDialog()
            {
                Icon = TaskDialogStandardIcon.Warning,
                StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No,
                DefaultButton = TaskDialogDefaultButton.No,
                Caption = caption,
                InstructionText = instructionText,
                Text = text,
            };
        }
    }
}
