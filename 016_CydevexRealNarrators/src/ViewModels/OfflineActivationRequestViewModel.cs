/*
 * Presents an offline activation request so the user can send it by mail. The request is rendered
 * to XML as the message body, and the mail address and subject come from the offline config. The
 * constructor wires each ReactiveCommand to one action: copy a field to the clipboard, save the
 * message to a text file, open the default mail handler with a mailto link, or confirm and close
 * the window. The commands and their subscriptions share the CompositeDisposable d.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Disposables;
using System.Text;
using System.Windows;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Activation;
using Cydevex.RealNarrators.Activation.Offline;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Services;

namespace Cydevex.RealNarrators.ViewModels
{
    internal class OfflineActivationRequestViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly ILogger _logger;
        private readonly ActivationRequest _request;
        private readonly IOfflineActivationConfig _config;
        private readonly ActivationResult _result;

        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();
        private readonly CompositeDisposable d = new CompositeDisposable();

        public OfflineActivationRequestViewModel(ActivationRequest request, IOfflineActivationConfig config)
        {
            this._logger = LogManager.GetCurrentClassLogger();
            this._request = request;
            this._config = config;

            this.MailTo = config.MailAddress;
            this.Subject = config.MailSubject;
            // Message is fixed at construction, and the copy, save and mail actions all use this
            // same XML text.
            this.Message = ActivationRequestPrinter.ToXml(request);

            this.CopyMailTo = new ReactiveCommand().AddTo(this.d);
            this.CopySubject = new ReactiveCommand().AddTo(this.d);
            this.CopyMessage = new ReactiveCommand().AddTo(this.d);
            this.SaveMessage = new ReactiveCommand().AddTo(this.d);
            this.ExecMail = new ReactiveCommand().AddTo(this.d);
            this.Ok = new ReactiveCommand().AddTo(this.d);

            // Each copy command ignores its parameter and places the text of one field on the
            // clipboard.
            this.CopyMailTo.Subscribe(x => Clipboard.SetText(this.MailTo)).AddTo(this.d);
            this.CopySubject.Subscribe(x => Clipboard.SetText(this.Subject)).AddTo(this.d);
            this.CopyMessage.Subscribe(x => Clipboard.SetText(this.Message)).AddTo(this.d);
            this.SaveMessage.Subscribe(this.OnSaveMessage).AddTo(this.d);
            this.ExecMail.Subscribe(this.OnExecMail).AddTo(this.d);
            this.Ok.Subscribe(this.OnOk).AddTo(this.d);
        }

        /// <summary>
        /// Only Message is set here, to a fixed placeholder string; the address, subject and
        /// commands stay null.
        /// </summary>
        public OfflineActivationRequestViewModel()
        {
            this.Message = "リクエストデータ";
        }

        #region BindingMembers

        public string MailTo { get; }

        public string Subject { get; }

        public string Message { get; }


        public ReactiveCommand CopyMailTo { get; }

        public ReactiveCommand CopySubject { get; }

        public ReactiveCommand CopyMessage { get; }

        public ReactiveCommand SaveMessage { get; }

        public ReactiveCommand ExecMail { get; }

        public ReactiveCommand Ok { get; }

        #endregion


        #region InotifyPropertyChangedInterfaceMembers
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion


        private void OnExecMail()
        {
            var mailTo = this.MailTo;
            // The subject and body are escaped with Uri.EscapeUriString before they go into the
            // mailto query, while the address is inserted unchanged.
            var subject = Uri.EscapeUriString(this.Subject);
            var message = Uri.EscapeUriString(this.Message);
            this._logger.Debug(mailTo);
            this._logger.Debug(subject);
            this._logger.Debug(message);
            // UseShellExecute lets the shell hand the mailto scheme to the user's registered mail
            // program.
            Process.Start(new ProcessStartInfo($"mailto:{mailTo}?subject={subject}&body={message}") { UseShellExecute = true });
        }

        private void OnOk()
        {
            // Asks for a Yes/No confirmation that warns that closing without having sent the mail
            // cancels the offline activation request; only Yes closes the window.
            if (GeneralTaskDialogService.ShowYesNo(
                     "オフライン認証",
                     "ウィンドウを閉じようとしています。",
                     "メール送信（オフライン認証データの送信）を行っていない場合には、オフライン認証申請がキャンセルされます。宜しいですか？"))
            {
                this.WindowCloseRequester.Request();
            }
        }

        /// <summary>
        /// Because this handler is async void, nothing awaits it, so any failure is caught below,
        /// logged and reported in a message box instead of escaping.
        /// </summary>
        private async void OnSaveMessage()
        {
            try
            {
                var filename = await CommonSaveFileDialogBuilder.CreateDefault()
                    .AddExtension("オフライン認証情報", "*.txt")
                    .AddDefaultFileName("オフライン認証.txt")
                    .AddInitialDirectory(
                        Environment.GetFolderPath(Environment.SpecialFolder.Desktop))
                    .SaveFile()
                    .ConfigureAwait(false);

                // A null or blank name ends the save without writing anything.
                if (filename.IsNullOrWhiteSpace())
                {
                    return;
                }

                // Writes the XML message as UTF-8 and replaces any existing file at that path.
                File.WriteAllText(filename, this.Message, Encoding.UTF8);
            }
            catch (Exception e)
            {
                this._logger.Error(e);
                MessageBox.Show("オフライン認証情報保存失敗", "エラー", MessageBoxButton.OK);
            }
        }
    }
}
