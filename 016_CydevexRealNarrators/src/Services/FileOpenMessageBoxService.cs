/*
 * Asks the yes/no questions that arise while opening and tracking files: convert, make writable,
 * decrypt, reload after a change, load after a move, and remove a deleted entry. It also shows a
 * password prompt and a decryption-failure notice. Each public method builds a task dialog, sets
 * its owner to the main window's handle so it stays modal over it, then shows and disposes it.
 * Only an explicit Yes becomes true. The first three dialogs use command links with resource text;
 * the last three use standard Yes/No buttons with fixed Japanese text.
 */
using Cydevex.RealNarrators.FileList;
using Cydevex.RealNarrators.Properties;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using Cydevex.RealNarrators.Views;

namespace Cydevex.RealNarrators.Services
{
    internal class FileOpenMessageBoxService : IFileOpenMessageBoxService
    {
        private readonly Cydevex.RealNarrators.Views.MainView _mainView;
        private readonly NLog.ILogger _logger;

        public FileOpenMessageBoxService(Cydevex.RealNarrators.Views.MainView mainView, NLog.ILogger logger)
        {
            _mainView = mainView;
            _logger = logger;
        }

        /// <summary>
        /// Returns true only when the Continue link closes the dialog with Yes. The Cancel link,
        /// Escape or the close button all give false.
        /// </summary>
        public bool ConfirmConvert()
        {
            using (var dialog = CreateConvertDialog())
            {
                dialog.OwnerWindowHandle = _mainView.WindowHandle;
                return dialog.Show() == TaskDialogResult.Yes;
            }
        }

        public bool ConfirmCreateWritable()
        {
            using (var dialog = CreateWritableDialog())
            {
                dialog.OwnerWindowHandle = _mainView.WindowHandle;
                return dialog.Show() == TaskDialogResult.Yes;
            }
        }

        public bool ConfirmDecrypt()
        {
            using (var dialog = CreateDecryptDialog())
            {
                dialog.OwnerWindowHandle = _mainView.WindowHandle;
                return dialog.Show() == TaskDialogResult.Yes;
            }
        }

        /// <summary>
        /// ShowDialog yields null or false when the window is cancelled or closed, and both map to
        /// a null return. Callers must treat null as giving up, not as an empty password.
        /// </summary>
        public string GetDecryptPassword()
        {
            var view = new FileOpenPassDialogView { Owner = _mainView };

            if (view.ShowDialog() ?? false)
            {
                return view.Password;
            }

            return null;
        }

        /// <summary>
        /// The result is discarded because the notice offers only an OK button.
        /// </summary>
        public void FileDecryptFailed()
        {
            using (var dialog = CreateDecryptFailedDialog())
            {
                dialog.OwnerWindowHandle = _mainView.WindowHandle;
                dialog.Show();
            }
        }

        /// <summary>
        /// Standard Yes/No dialog: No, Escape or closing all return false.
        /// </summary>
        public bool ConfirmReload(RnFile file)
        {
            using (var dialog = CreateReloadDialog())
            {
                dialog.OwnerWindowHandle = _mainView.WindowHandle;
                return dialog.Show() == TaskDialogResult.Yes;
            }
        }

        public bool ConfirmLoad(string file)
        {
            using (var dialog = CreateLoadDialog())
            {
                dialog.OwnerWindowHandle = _mainView.WindowHandle;
                return dialog.Show() == TaskDialogResult.Yes;
            }
        }

        public bool ConfirmRemove(RnFile file)
        {
            using (var dialog = CreateRemoveDialog())
            {
                dialog.OwnerWindowHandle = _mainView.WindowHandle;
                return dialog.Show() == TaskDialogResult.Yes;
            }
        }

        /// <summary>
        /// Uses two command links instead of standard buttons. Each link's Click handler closes the
        /// dialog with its own result, which Show then returns. Cancelable lets Escape and the
        /// close button dismiss it with Cancel.
        /// </summary>
        private TaskDialog CreateConvertDialog()
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.FileOpenMessageBoxService_ConvertCaption;
            dialog.InstructionText = Resources.FileOpenMessageBoxService_ConvertInstructionText;
            dialog.Text = Resources.FileOpenMessageBoxService_ConvertText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            var yesLink = new TaskDialogCommandLink("Continue", Resources.FileOpenMessageBoxService_ConvertOk);
            // The result passed to Close, not the link's name, decides what the public method
            // returns.
            yesLink.Click += (sender, e) => dialog.Close(TaskDialogResult.Yes);

            var noLink = new TaskDialogCommandLink("Cancel", Resources.FileOpenMessageBoxService_ConvertCancel);
            noLink.Click += (sender, e) => dialog.Close(TaskDialogResult.Cancel);

            dialog.Controls.Add(yesLink);
            dialog.Controls.Add(noLink);

            return dialog;
        }

        /// <summary>
        /// Same layout as the convert dialog with the read-only resource text; its result drives
        /// ConfirmCreateWritable.
        /// </summary>
        private TaskDialog CreateWritableDialog()
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.FileOpenMessageBoxService_ReadonlyCaption;
            dialog.InstructionText = Resources.FileOpenMessageBoxService_ReadonlyInstructionText;
            dialog.Text = Resources.FileOpenMessageBoxService_ReadonlyText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            var yesLink = new TaskDialogCommandLink("Continue", Resources.FileOpenMessageBoxService_ReadonlyOk);
            yesLink.Click += (sender, e) => dialog.Close(TaskDialogResult.Yes);

            var noLink = new TaskDialogCommandLink("Cancel", Resources.FileOpenMessageBoxService_ReadonlyCancel);
            noLink.Click += (sender, e) => dialog.Close(TaskDialogResult.Cancel);

            dialog.Controls.Add(yesLink);
            dialog.Controls.Add(noLink);

            return dialog;
        }

        /// <summary>
        /// Same layout again with the encryption resource text, used by ConfirmDecrypt.
        /// </summary>
        private TaskDialog CreateDecryptDialog()
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.FileOpenMessageBoxService_EncryptCaption;
            dialog.InstructionText = Resources.FileOpenMessageBoxService_EncryptInstructionText;
            dialog.Text = Resources.FileOpenMessageBoxService_EncryptText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            var yesLink = new TaskDialogCommandLink("Continue", Resources.FileOpenMessageBoxService_EncryptOk);
            yesLink.Click += (sender, e) => dialog.Close(TaskDialogResult.Yes);

            var noLink = new TaskDialogCommandLink("Cancel", Resources.FileOpenMessageBoxService_EncryptCancel);
            noLink.Click += (sender, e) => dialog.Close(TaskDialogResult.Cancel);

            dialog.Controls.Add(yesLink);
            dialog.Controls.Add(noLink);

            return dialog;
        }

        /// <summary>
        /// Has a single OK button; Cancelable adds Escape and the close button, which only dismiss
        /// the notice.
        /// </summary>
        private TaskDialog CreateDecryptFailedDialog()
        {
            return new TaskDialog()
            {
                Cancelable = true,
                StandardButtons = TaskDialogStandardButtons.Ok,
                Caption = Resources.FileOpenMessageBoxService_DecryptFailedCaption,
                InstructionText = Resources.FileOpenMessageBoxService_DecryptFailedInstructionText,
                Text = Resources.FileOpenMessageBoxService_DecryptFailedText,
                Icon = TaskDialogStandardIcon.Information,
            };
        }

        /// <summary>
        /// Standard Yes and No buttons return their result directly, so no Click handlers are
        /// needed, unlike the command-link dialogs.
        /// </summary>
        private TaskDialog CreateReloadDialog()
        {
            return new TaskDialog()
            {
                Cancelable = true,
                StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No,
                Caption = "ファイル再読み込み確認",
                InstructionText = "ファイルが変更されました。",
                Text = "ファイルが変更されました。再読み込みを行いますか?",
                Icon = TaskDialogStandardIcon.Information,
            };
        }

        private TaskDialog CreateLoadDialog()
        {
            return new TaskDialog()
            {
                Cancelable = true,
                StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No,
                Caption = "ファイル移動確認",
                InstructionText = "ファイルが移動されました。",
                Text = "ファイルが移動されました。ファイルの読み込みを行いますか?",
                Icon = TaskDialogStandardIcon.Information,
            };
        }

        private TaskDialog CreateRemoveDialog()
        {
            return new TaskDialog()
            {
                Cancelable = true,
                StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No,
                Caption = "ファイル削除確認",
                InstructionText = "ファイルが削除されました。",
                Text = "ファイルが削除されました。リストから削除しますか?",
                Icon = TaskDialogStandardIcon.Information,
            };
        }
    }
}
