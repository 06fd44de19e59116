/*
 * Asks the user what to do with unsaved slide-note edits before the file selection changes, the
 * slide selection changes, or the main window closes. The constructor hooks those three cancelable
 * events. Each handler returns at once when IsTextChanged is false; otherwise it shows a
 * three-choice task dialog, maps its result to EditMessageBoxResult and sets Cancel on the event
 * arguments. Continuing without saving leaves Cancel alone, and cancelling sets it to true. Saving
 * sets it to the value SaveNote returns, so a failed save also stops the transition.
 */
using System;
using System.ComponentModel;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using Cydevex.RealNarrators.Edit;
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.Views;

namespace Cydevex.RealNarrators.Services
{
    /// <summary>
    /// スライドノート編集内容保存確認機能
    /// </summary>
    internal class EditSaveConfirmationService
    {
        private readonly ILogger _logger;
        private readonly MainView _mainView;
        private readonly NoteEditService _noteEditService;
        private readonly FileSelectionService _fileSelectionService;
        private readonly SlideSelectionService _slideSelectionService;
        /// <summary>
        /// Held during SaveNote so the save runs as a registered exclusive task.
        /// </summary>
        private readonly ExclusiveWorkLock _exclusiveWorkLock;

        public EditSaveConfirmationService(
            MainView mainView,
            NoteEditService noteEditService,
            FileSelectionService fileSelectionService,
            SlideSelectionService slideSelectionService,
            ExclusiveWorkLock exclusiveWorkLock,
            ILogger logger)
        {
            _mainView = mainView;
            _noteEditService = noteEditService;
            _fileSelectionService = fileSelectionService;
            _slideSelectionService = slideSelectionService;
            _exclusiveWorkLock = exclusiveWorkLock;
            _logger = logger;
            // Setting Cancel inside these three handlers is how each one blocks the pending
            // change.
            _mainView.Closing += MainViewOnClosing;
            _fileSelectionService.FileSelecting += FileSelectionServiceOnFileSelecting;
            _slideSelectionService.SlideSelecting += SlideSelectionServiceOnSlideSelecting;
        }

        private EditMessageBoxResult ConfirmOnFileChanging()
        {
            // The dialog is disposed when the method returns. Show blocks until the dialog is
            // closed, and the owner handle ties it to the main window.
            using var dialog = CreateFileChangingDialog();
            dialog.OwnerWindowHandle = _mainView.WindowHandle;
            return GetResult(dialog.Show());
        }

        private EditMessageBoxResult ConfirmOnSlideChanging()
        {
            using var dialog = CreateSlideChangingDialog();
            dialog.OwnerWindowHandle = _mainView.WindowHandle;
            return GetResult(dialog.Show());
        }

        private EditMessageBoxResult ConfirmOnAppExiting()
        {
            using var dialog = CreateAppExitingDialog();
            dialog.OwnerWindowHandle = _mainView.WindowHandle;
            return GetResult(dialog.Show());
        }

        private void FileSelectionServiceOnFileSelecting(object? sender, CancelEventArgs args)
        {
            // With no unsaved text, no dialog appears and Cancel keeps its incoming value.
            if (!_noteEditService.IsTextChanged.Value)
            {
                _logger.Trace("Text not changed. Allow changing file.");
                return;
            }

            var result = ConfirmOnFileChanging();
            switch (result)
            {
                case EditMessageBoxResult.SaveAndContinue:
                    _logger.Trace($"Action={result}.");
                    // SaveNote returns false on success, letting the file change proceed. It
                    // returns true on failure, which cancels the change so the edits stay in the
                    // editor.
                    args.Cancel = SaveNote();
                    break;
                case EditMessageBoxResult.NotSaveAndContinue:
                    _logger.Trace($"Action={result}.");
                    break;
                case EditMessageBoxResult.NotSaveCancel:
                    _logger.Trace($"Action={result}.");
                    args.Cancel = true;
                    break;
                // Any value outside the three known results is treated like cancel.
                default:
                    _logger.Trace($"Action={result}.");
                    args.Cancel = true;
                    break;
            }
        }

        private void SlideSelectionServiceOnSlideSelecting(object? sender, CancelEventArgs e)
        {
            if (!_noteEditService.IsTextChanged.Value)
            {
                _logger.Trace("Text not changed. Allow changing slide.");
                return;
            }

            // Uses the same decision table as the file handler, applied to the slide change.
            var result = ConfirmOnSlideChanging();
            switch (result)
            {
                case EditMessageBoxResult.SaveAndContinue:
                    _logger.Trace($"Action={result}.");
                    e.Cancel = SaveNote();
                    break;
                case EditMessageBoxResult.NotSaveAndContinue:
                    _logger.Trace($"Action={result}.");
                    break;
                case EditMessageBoxResult.NotSaveCancel:
                    _logger.Trace($"Action={result}.");
                    e.Cancel = true;
                    break;
                default:
                    _logger.Trace($"Action={result}.");
                    e.Cancel = true;
                    break;
            }
        }

        private void MainViewOnClosing(object sender, CancelEventArgs e)
        {
            // Unlike the other two handlers, an unchanged note returns here without a trace log.
            if (!_noteEditService.IsTextChanged.Value) return;

            var result = ConfirmOnAppExiting();
            switch (result)
            {
                case EditMessageBoxResult.SaveAndContinue:
                    _logger.Trace($"Action={result}.");
                    // A failed save keeps the window open, so the user can retry or choose to
                    // discard.
                    e.Cancel = SaveNote();
                    break;
                case EditMessageBoxResult.NotSaveAndContinue:
                    _logger.Trace($"Action={result}.");
                    break;
                case EditMessageBoxResult.NotSaveCancel:
                    _logger.Trace($"Action={result}.");
                    e.Cancel = true;
                    break;
                default:
                    _logger.Trace($"Action={result}.");
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// Returns whether the caller should cancel: false after a successful Save, true after any
        /// exception.
        /// </summary>
        private bool SaveNote()
        {
            const string taskKey = "スライドノート保存";
            using var cancellationTokenSource = new System.Threading.CancellationTokenSource();
            // The lock is taken under the task key with a fresh token source. It is released when
            // the method exits, which is after the save or after the error dialog closes.
            using var _ = _exclusiveWorkLock.StartProcess(taskKey, cancellationTokenSource);
            try
            {
                _noteEditService.Save();
                return false;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // Passes the exception text as the last argument. The details ask the user to
                // check whether another application has the PPTX file open or whether write
                // permission is missing.
                GeneralTaskDialogService.ShowError(
                    "スライドノート保存失敗",
                    "スライドノートの保存に失敗しました。",
                    "スライドノートの内容を保存することができませんでした。\r\n編集対象のPPTXファイルを別のアプリケーションが読み込んでいないか、\r\nまたは、編集対象のPPTXファイルに書き込み権限が付与されているか確認してください。",
                    e.ToString());
                return true;
            }
        }

        private TaskDialog CreateFileChangingDialog()
        {
            var dialog = new TaskDialog();
            // Cancelable lets the user dismiss the dialog without choosing a link. GetResult maps
            // that outcome, like any result other than Yes or No, to NotSaveCancel.
            dialog.Cancelable = true;
            dialog.Caption = Resources.EditMessageBoxService_ConfirmFileEdit;
            dialog.InstructionText = Resources.EditMessageBoxService_ConfirmFileEditInstructionText;
            dialog.Text = Resources.EditMessageBoxService_ConfirmFileEditText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            // Each command link closes the dialog with a fixed result: save gives Yes, discard
            // gives No, cancel gives Cancel.
            var saveAndContinueCommand = new TaskDialogCommandLink("SaveAndContinue", Resources.EditMessageBoxService_ConfirmFileEditSave);
            saveAndContinueCommand.Click += (s, e) => dialog.Close(TaskDialogResult.Yes);

            var notSaveAndContinueCommand = new TaskDialogCommandLink("NotSaveAndContinue", Resources.EditMessageBoxService_ConfirmFileEditDiscard);
            notSaveAndContinueCommand.Click += (s, e) => dialog.Close(TaskDialogResult.No);

            var cancelCommand = new TaskDialogCommandLink("Cancel", Resources.EditMessageBoxService_ConfirmFileEditCancel);
            cancelCommand.Click += (s, e) => dialog.Close(TaskDialogResult.Cancel);

            dialog.Controls.Add(saveAndContinueCommand);
            dialog.Controls.Add(notSaveAndContinueCommand);
            dialog.Controls.Add(cancelCommand);

            return dialog;
        }

        private TaskDialog CreateSlideChangingDialog()
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.EditMessageBoxService_ConfirmSlideEditCaption;
            dialog.InstructionText = Resources.EditMessageBoxService_ConfirmSlideEditInstructionText;
            dialog.Text = Resources.EditMessageBoxService_ConfirmSlideEditText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            var saveAndContinueCommand = new TaskDialogCommandLink("SaveAndContinue", Resources.EditMessageBoxService_ConfirmSlideEditSave);
            saveAndContinueCommand.Click += (s, e) => dialog.Close(TaskDialogResult.Yes);

            var notSaveAndContinueCommand = new TaskDialogCommandLink("NotSaveAndContinue", Resources.EditMessageBoxService_ConfirmSlideEditDiscard);
            notSaveAndContinueCommand.Click += (s, e) => dialog.Close(TaskDialogResult.No);

            var cancelCommand = new TaskDialogCommandLink("Cancel", Resources.EditMessageBoxService_ConfirmSlideEditCancel);
            // Here the cancel link closes with Ok rather than Cancel. GetResult sends Ok through
            // its default branch, so it still becomes NotSaveCancel.
            cancelCommand.Click += (s, e) => dialog.Close(TaskDialogResult.Ok);

            dialog.Controls.Add(saveAndContinueCommand);
            dialog.Controls.Add(notSaveAndContinueCommand);
            dialog.Controls.Add(cancelCommand);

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

            var saveAndContinueCommand = new TaskDialogCommandLink("SaveAndContinue", Resources.EditMessageBoxService_ConfirmAppExitSave);
            saveAndContinueCommand.Click += (s, e) => dialog.Close(TaskDialogResult.Yes);

            var notSaveAndContinueCommand = new TaskDialogCommandLink("NotSaveAndContinue", Resources.EditMessageBoxService_ConfirmAppExitDiscard);
            notSaveAndContinueCommand.Click += (s, e) => dialog.Close(TaskDialogResult.No);

            var cancelCommand = new TaskDialogCommandLink("Cancel", Resources.EditMessageBoxService_ConfirmAppExitCancel);
            // As in the slide dialog, Ok from the cancel link reaches NotSaveCancel through the
            // default branch.
            cancelCommand.Click += (s, e) => dialog.Close(TaskDialogResult.Ok);

            dialog.Controls.Add(saveAndContinueCommand);
            dialog.Controls.Add(notSaveAndContinueCommand);
            dialog.Controls.Add(cancelCommand);

            return dialog;
        }

        /// <summary>
        /// Maps dialog outcomes: Yes to SaveAndContinue, No to NotSaveAndContinue, and Cancel or
        /// anything else to NotSaveCancel.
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
                    return EditMessageBoxResult.NotSaveCancel;
                default:
                    return EditMessageBoxResult.NotSaveCancel;
            }
        }

        /// <summary>
        /// The three choices offered by each confirmation dialog. The handlers turn them into a
        /// Cancel value.
        /// </summary>
        private enum EditMessageBoxResult
        {
            SaveAndContinue,
            NotSaveAndContinue,
            NotSaveCancel
        }
    }
}
