/*
 * Shows the startup task dialogs about PowerPoint: one asks whether to stop PowerPoint and whether
 * to start, one asks how to stop it, and one reports an error. Each command link closes its dialog
 * with a standard TaskDialogResult, which the public method maps back to its own enum. The result
 * codes only carry the choice; they do not keep their usual meaning.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using Cydevex.RealNarrators.Properties;

namespace Cydevex.RealNarrators.Services
{
    public class StartupTaskDialogService
    {
        private readonly ILogger _logger;

        public StartupTaskDialogService(ILogger logger)
        {
            _logger = logger;
        }

        public PowerPointHandling ConfirmPowerpointHandling()
        {
            TaskDialogResult result;
            // The dialog is disposed before the mapping, so the result is kept in a local.
            using (var dialog = CreateFirstTaskDialog())
            {
                result = dialog.Show();
            }

            // Ok means stop and start, Yes keep and start, No stop and quit, Cancel keep and quit.
            // Any other result also maps to keep and quit.
            switch (result)
            {
                case TaskDialogResult.Ok:
                    return PowerPointHandling.StopPowerPointAndStart;
                case TaskDialogResult.Yes:
                    return PowerPointHandling.KeepPowerPointAndStart;
                case TaskDialogResult.No:
                    return PowerPointHandling.StopPowerPointAndQuite;
                case TaskDialogResult.Cancel:
                    return PowerPointHandling.KeepPowerPointAndQuite;
                default:
                    return PowerPointHandling.KeepPowerPointAndQuite;
            }
        }

        public PowerPointStop ConfirmPowerPointStopOption()
        {
            TaskDialogResult result;
            using (var dialog = CreateSecondTaskDialog())
            {
                result = dialog.Show();
            }

            // Ok means Manual, Yes Kill and Cancel Cancel. Any other result falls back to Manual.
            switch (result)
            {
                case TaskDialogResult.Ok:
                    return PowerPointStop.Manual;
                case TaskDialogResult.Yes:
                    return PowerPointStop.Kill;
                case TaskDialogResult.Cancel:
                    return PowerPointStop.Cancel;
                default:
                    return PowerPointStop.Manual;
            }
        }

        public void ShowPowerPointError(string err)
        {
            // Blocks until the user closes the error dialog.
            using (var dialog = CreatePptUnavailableTaskDialog(err))
            {
                dialog.Show();
            }
        }


        private static TaskDialog CreateFirstTaskDialog()
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.StartupTaskDialogService_FirstCaption;
            dialog.InstructionText = Resources.StartupTaskDialogService_FirstInstructionText;
            dialog.Text = Resources.StartupTaskDialogService_FirstText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            // The first argument is only the link's name. The choice is set by the result code
            // passed to Close in each Click handler.
            var stopAndStartLink = new TaskDialogCommandLink("StopPowerPointAndStart", Resources.StartupTaskDialogService_First1)
            {
                Default = true
            };
            stopAndStartLink.Click += (s, e) => { dialog.Close(TaskDialogResult.Ok); };

            var keepAndStartLink = new TaskDialogCommandLink("NotStopPowerPointAndStart", Resources.StartupTaskDialogService_First2)
            {
                Default = false
            };
            keepAndStartLink.Click += (s, e) => { dialog.Close(TaskDialogResult.Yes); };

            var stopAndQuitLink = new TaskDialogCommandLink("StopPowerPointAndNotStart", Resources.StartupTaskDialogService_First3)
            {
                Default = false
            };
            stopAndQuitLink.Click += (s, e) => { dialog.Close(TaskDialogResult.No); };

            var keepAndQuitLink =
                new TaskDialogCommandLink("NotStopPowerPointAndNotStart", Resources.StartupTaskDialogService_First4)
                {
                    Default = false
                };
            keepAndQuitLink.Click += (s, e) => { dialog.Close(TaskDialogResult.Cancel); };

            dialog.Controls.Add(stopAndStartLink);
            dialog.Controls.Add(keepAndStartLink);
            dialog.Controls.Add(stopAndQuitLink);
            dialog.Controls.Add(keepAndQuitLink);

            return dialog;
        }

        private static TaskDialog CreateSecondTaskDialog()
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.StartupTaskDialogService_SecondCaption;
            dialog.InstructionText = Resources.StartupTaskDialogService_SecondInstructionText;
            dialog.Text = Resources.StartupTaskDialogService_SecondText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            // These link names repeat those of the first dialog. As there, the user's choice is
            // read from the Close code, not from the name.
            var waitLink = new TaskDialogCommandLink("StopPowerPointAndStart", Resources.StartupTaskDialogService_Second1)
            {
                Default = true
            };
            waitLink.Click += (s, e) => { dialog.Close(TaskDialogResult.Ok); };

            var killLink = new TaskDialogCommandLink("NotStopPowerPointAndStart", Resources.StartupTaskDialogService_Second2)
            {
                Default = false
            };
            killLink.Click += (s, e) => { dialog.Close(TaskDialogResult.Yes); };

            var cancelLink = new TaskDialogCommandLink("StopPowerPointAndNotStart", Resources.StartupTaskDialogService_Second3)
            {
                Default = false
            };
            cancelLink.Click += (s, e) => { dialog.Close(TaskDialogResult.Cancel); };

            dialog.Controls.Add(waitLink);
            dialog.Controls.Add(killLink);
            dialog.Controls.Add(cancelLink);

            return dialog;
        }

        private static TaskDialog CreatePptUnavailableTaskDialog(string err)
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.StartupTaskDialogService_UnavailableCaption;
            dialog.InstructionText = Resources.StartupTaskDialogService_UnavailableInstructionText;
            // The caller's error text becomes the dialog body.
            dialog.Text = err;
            dialog.Icon = TaskDialogStandardIcon.Error;
            dialog.StandardButtons = TaskDialogStandardButtons.Close;
            // This later assignment overrides the true set above, so the standard Close button is
            // the way to dismiss the dialog.
            dialog.Cancelable = false;

            return dialog;
        }
    }
}
