/*
 * Shows a save-as dialog for a PPSX file and, on request, a password text box embedded in that
 * dialog. The service keeps one dialog for its whole lifetime, so each public method first sets
 * whether the password controls are visible and then shows it. The suggested file name comes from
 * the source path, given the .ppsx extension through GetOtherExtension and passed through
 * EnsureNotExists. While the password box is visible, pressing OK with a blank password shows a
 * message and keeps the dialog open.
 */
using System.ComponentModel;
using System.IO;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.WindowsAPICodePack.Dialogs.Controls;
using NLog;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Views;

namespace Cydevex.RealNarrators.Services
{
    internal class PpsxSaveDialogService
    {
        private readonly MainView _mainView;
        private readonly ILogger _logger;
        /// <summary>
        /// The same instance serves both public methods, so password visibility carries over
        /// between calls unless each call sets it first.
        /// </summary>
        private readonly MyDialog _dialog;

        public PpsxSaveDialogService(MainView mainView, ILogger logger)
        {
            _mainView = mainView;
            _logger = logger;
            _dialog = new MyDialog();
        }

        public string SelectPpsxPath(string srcPath)
        {
            // Hiding the password controls also turns off the blank-password check in
            // DialogOnFileOk.
            _dialog.DisablePassword();
            if (_dialog.ShowWithSrc(srcPath, _mainView) == CommonFileDialogResult.Ok)
            {
                return _dialog.Dialog.FileName;
            }

            // Any result other than Ok, such as cancelling, gives null.
            return null;
        }


        public (string path, string pass) SelectPpsxPathPass(string srcPath)
        {
            _dialog.EnablePassword();
            if (_dialog.ShowWithSrc(srcPath, _mainView) == CommonFileDialogResult.Ok)
            {
                var path = _dialog.Dialog.FileName;
                // This cannot be blank or whitespace-only, because DialogOnFileOk cancels OK while
                // the box is visible and empty.
                var pass = _dialog.Text.Text;
                return (path, pass);
            }

            // When cancelled, both parts of the tuple are null rather than the tuple itself.
            return (null, null);
        }

        class MyDialog
        {
            public MyDialog()
            {
                Dialog = new CommonSaveFileDialog()
                {
                    Title = Properties.Resources.PpsxSaveDialogService_Title,
                    OverwritePrompt = true,
                    CreatePrompt = false,
                    IsExpandedMode = true,
                    AlwaysAppendDefaultExtension = true,
                    ShowPlacesList = true,
                };
                Dialog.Filters.Add(new CommonFileDialogFilter(Properties.Resources.PpsxSaveDialogService_Ppsx,
                    "*.ppsx"));
                Label = new CommonFileDialogLabel(Properties.Resources.PpsxSaveDialogService_PasswordLabel);
                Text = new CommonFileDialogTextBox("");
                Dialog.Controls.Add(Label);
                Dialog.Controls.Add(Text);

                Dialog.FileOk += DialogOnFileOk;
            }

            public CommonSaveFileDialog Dialog { get; }
            public CommonFileDialogLabel Label { get; }
            public CommonFileDialogTextBox Text { get; }

            public CommonFileDialogResult ShowWithSrc(string srcPath, System.Windows.Window host)
            {
                // If the path derived here is C:\docs\talk.ppsx, the dialog opens in C:\docs with
                // the name talk.ppsx and the default extension .ppsx.
                var dstpath = new FileInfo(srcPath).GetOtherExtension(".ppsx")
                    .EnsureNotExists().FullName;
                Dialog.DefaultDirectory = Path.GetDirectoryName(dstpath);
                Dialog.DefaultFileName = Path.GetFileName(dstpath);
                Dialog.DefaultExtension = Path.GetExtension(dstpath);

                return Dialog.ShowDialog(host);
            }

            public void EnablePassword()
            {
                Label.Visible = true;
                Text.Visible = true;
            }

            public void DisablePassword()
            {
                Label.Visible = false;
                Text.Visible = false;
            }

            private void DialogOnFileOk(object sender, CancelEventArgs e)
            {
                // The Visible check keeps path-only mode from asking for a password. Setting
                // Cancel leaves the dialog open so the user can type one.
                if (Text.Visible && Text.Text.IsNullOrWhiteSpace())
                {
                    System.Windows.MessageBox.Show("パスワードが設定されていません。", "PPSXパスワード付き保存");
                    e.Cancel = true;
                }
            }
        }
    }
}
