/*
 * Asks the user whether to save before a file change, a slide change or application exit. Each
 * Confirm method builds a Windows task dialog with three command links and gives it the main
 * view's window handle as owner. It then shows the dialog and maps the result to
 * EditMessageBoxResult. Show blocks until a link or the close button ends the dialog, and the
 * using block disposes the dialog afterwards.
 */
using NLog;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Views;

using Microsoft.WindowsAPICodePack.Dialogs;


namespace Cydevex.RealNarrators.Services
{
    class EditMessageBoxService : IEditMessageBoxService
    {
        private readonly ILogger _logger;
        private readonly MainView _mainView;

        public EditMessageBoxService(MainView mainView, ILogger logger)
        {
            _mainView = mainView;
            _logger = logger;
        }

        public EditMessageBoxResult ConfirmOnFileChanging()
        {
            using (var dialog = CreateFileChangingDialog())
            {
                // The main window's handle makes that window the dialog's owner.
                dialog.OwnerWindowHandle = _mainView.WindowHandle;

                // Show returns the result that the clicked link passed to Close.
                var dialogResult = dialog.Show();
                return GetResult(dialogResult);
            }
        }
        public EditMessageBoxResult ConfirmOnSlideChanging()
        {
            using (var dialog = CreateSlideChangingDialog())
            {
                dialog.OwnerWindowHandle = _mainView.WindowHandle;

                var dialogResult = dialog.Show();
                return GetResult(dialogResult);
            }
        }

        public EditMessageBoxResult ConfirmOnAppExiting()
        {
            using (var dialog = CreateAppExitingDialog())
            {
                dialog.OwnerWindowHandle = _mainView.WindowHandle;


                var dialogResult = dialog.Show();
                return GetResult(dialogResult);
            }
        }

        private TaskDialog CreateFileChangingDialog()
        {
            var dialog = new TaskDialog();
            // Cancelable lets Esc or the title-bar close button end the dialog. Any result other
            // than Yes or No then maps to Cancel in GetResult.
            dialog.Cancelable = true;
            dialog.Caption = Resources.EditMessageBoxService_ConfirmFileEdit;
            dialog.InstructionText = Resources.EditMessageBoxService_ConfirmFileEditInstructionText;
            dialog.Text = Resources.EditMessageBoxService_ConfirmFileEditText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            // The three links close the dialog with Yes, No and Cancel, which GetResult maps to
            // SaveAndContinue, NotSaveAndContinue and Cancel.
            var saveAnCont = new TaskDialogCommandLink("SaveAndContinue", Resources.EditMessageBoxService_ConfirmFileEditSave);
            // The lambda captures dialog, so the link closes the dialog it belongs to.
            saveAnCont.Click += (s, e) => dialog.Close(TaskDialogResult.Yes);

            var nosaveAnCont = new TaskDialogCommandLink("NotSaveAndContinue", Resources.EditMessageBoxService_ConfirmFileEditDiscard);
            nosaveAnCont.Click += (s, e) => dialog.Close(TaskDialogResult.No);

            var cancel = new TaskDialogCommandLink("Cancel", Resources.EditMessageBoxService_ConfirmFileEditCancel);
            cancel.Click += (s, e) => dialog.Close(TaskDialogResult.Cancel);

            dialog.Controls.Add(saveAnCont);
            dialog.Controls.Add(nosaveAnCont);
            dialog.Controls.Add(cancel);

            return dialog;
        }

        private TaskDialog CreateSlideChangingDialog()
        {
            // Mirrors the file dialog, apart from its text and the result of the Cancel link.
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.EditMessageBoxService_ConfirmSlideEditCaption;
            dialog.InstructionText = Resources.EditMessageBoxService_ConfirmSlideEditInstructionText;
            dialog.Text = Resources.EditMessageBoxService_ConfirmSlideEditText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            var saveAnCont = new TaskDialogCommandLink("SaveAndContinue", Resources.EditMessageBoxService_ConfirmSlideEditSave);
            saveAnCont.Click += (s, e) => dialog.Close(TaskDialogResult.Yes);

            var nosaveAnCont = new TaskDialogCommandLink("NotSaveAndContinue", Resources.EditMessageBoxService_ConfirmSlideEditDiscard);
            nosaveAnCont.Click += (s, e) => dialog.Close(TaskDialogResult.No);

            var cancel = new TaskDialogCommandLink("Cancel", Resources.EditMessageBoxService_ConfirmSlideEditCancel);
            // This link closes with Ok. GetResult has no Ok case, so its default branch returns
            // Cancel, the same result as the file dialog's Cancel link.
            cancel.Click += (s, e) => dialog.Close(TaskDialogResult.Ok);

            dialog.Controls.Add(saveAnCont);
            dialog.Controls.Add(nosaveAnCont);
            dialog.Controls.Add(cancel);

            return dialog;
        }

        private TaskDialog CreateAppExitingDialog()
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.EditMessageBoxService_ConfirmAppExit;
            dialog.InstructionText = Resources.EditMessageBoxService_ConfirmAppExitInstructionText;
            dialog.Text = Resources.EditMessageBoxService_ConfirmAppExitText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            // Uses the same three links as the file and slide dialogs, with exit text from
            // Resources.
            var saveAnCont = new TaskDialogCommandLink("SaveAndContinue", Resources.EditMessageBoxService_ConfirmAppExitSave);
            saveAnCont.Click += (s, e) => dialog.Close(TaskDialogResult.Yes);

            var nosaveAnCont = new TaskDialogCommandLink("NotSaveAndContinue", Resources.EditMessageBoxService_ConfirmAppExitDiscard);
            nosaveAnCont.Click += (s, e) => dialog.Close(TaskDialogResult.No);

            var cancel = new TaskDialogCommandLink("Cancel", Resources.EditMessageBoxService_ConfirmAppExitCancel);
            // Ok here also falls to the default branch and yields Cancel.
            cancel.Click += (s, e) => dialog.Close(TaskDialogResult.Ok);

            dialog.Controls.Add(saveAnCont);
            dialog.Controls.Add(nosaveAnCont);
            dialog.Controls.Add(cancel);

            return dialog;
        }

        /// <summary>
        /// Maps a task dialog result to the caller's choice. For example, Yes from the first link
        /// becomes SaveAndContinue, while Ok, Close or any other value becomes Cancel.
        /// </summary>
        private static EditMessageBoxResult GetResult(TaskDialogResult dialogResult)
        {
            switch (dialogResult)
            {
                case TaskDialogResult.Yes:
                    return EditMessageBoxResult.SaveAndContinue;
                case TaskDialogResult.No:
                    return EditMessageBoxResult.NotSaveAndContinue;
                case TaskDialogResult.Cancel:
                    return EditMessageBoxResult.Cancel;

                // Because the fallback is Cancel, an unexpected result never leads to saving or
                // discarding.
                default:
                    return EditMessageBoxResult.Cancel;
            }
        }
    }
}
