/*
 * Drives a dialog where the user supplies an offline activation reply, typed into Response or
 * loaded from a file, and checks it. The injected ActivationResult is shared with the code that
 * opened the dialog: a valid reply sets Ok to true and closes the window, Close sets it to false
 * and closes, and a rejected reply shows the error and sets it to false. All properties, commands
 * and subscriptions are added to one CompositeDisposable.
 */
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Activation;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Services;
using Unity;

namespace Cydevex.RealNarrators.ViewModels
{
    /// <summary>
    /// オフライン認証入力画面のViewModel
    /// </summary>
    internal class OfflineActivationInputViewModel
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly ActivationResult _result;
        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <summary>
        /// ウィンドウ閉じるリクエスター
        /// </summary>
        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        [InjectionConstructor]
        public OfflineActivationInputViewModel(ActivationResult result)
        {
            _result = result;

            
            Response = new ReactiveProperty<string>().AddTo(d);            
            LoadMessage = new ReactiveCommand().AddTo(d);
            // Check is executable only while Response holds non-whitespace text; the true argument
            // is its initial can-execute state.
            Check = Response.Select(x => !string.IsNullOrWhiteSpace(x)).ToReactiveCommand(true).AddTo(d);
            Close = new ReactiveCommand().AddTo(d);

            LoadMessage.Subscribe(OnLoadMessage).AddTo(d);
            Check.Subscribe(OnCheck).AddTo(d);
            Close.Subscribe(OnClose).AddTo(d);
        }
        
        /// <summary>
        /// テスト用
        /// </summary>
        public OfflineActivationInputViewModel()
        {                        
            Response = new ReactiveProperty<string>().AddTo(d);            
        }

        /// <summary>
        /// 返信メッセージ
        /// </summary>
        public ReactiveProperty<string> Response { get; }

        /// <summary>
        /// 返信メッセージ読み込み
        /// </summary>
        public ReactiveCommand LoadMessage { get; }

        /// <summary>
        /// 内容チェック
        /// </summary>
        public ReactiveCommand Check { get; }

        /// <summary>
        /// 閉じる
        /// </summary>
        public ReactiveCommand Close { get; }
        
        /// <summary>
        /// ファイルを選択してオフライン認証返信メッセージを読込む
        /// </summary>        
        private async void OnLoadMessage()
        {
            // Any failure in picking or reading the file is logged, clears Response and is
            // reported in a message box, so it does not escape this async void handler.
            try
            {
                var filePath = await CommonOpenFileDialogBuilder
                    .CreateSelectSingleFile()
                    .AddExtension("オフライン認証返信", "*.*")
                    .SelectFile()
                    .ConfigureAwait(false);

                // A cancelled or empty selection leaves Response as it was.
                if (filePath.IsNullOrWhiteSpace()) return;

                // The whole file is read as UTF-8 text and replaces Response, which also
                // re-evaluates whether Check can run.
                Response.Value = File.ReadAllText(filePath, System.Text.Encoding.UTF8);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                Response.Value = "";
                MessageBox.Show("オフライン認証返信読み込み失敗", "エラー", MessageBoxButton.OK);
            }
        }
        

        /// <summary>
        /// チェック
        /// </summary>
        private void OnCheck()
        {
            // Validates the reply text against the current product info; any result other than Ok
            // is handled as an error.
            var result = ActivationService.OfflineActivate(Response.Value, ProductInfoProvider.GetProductInfo());

            if (result == ActivationResponseValidationResult.Ok)
            {
                
                _result.Ok = true;
                WindowCloseRequester.Request();
                return;
            }

            // ConfirmError returns true in every case, so a rejection always sets Ok to false, but
            // unlike OnClose the window stays open for another attempt.
            if (ConfirmError(result)) _result.Ok = false;            
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        private void OnClose()
        {
            _result.Ok = false;
            WindowCloseRequester.Request();
        }

        /// <summary>
        /// エラー確認
        /// </summary>        
        /// <param name="ret">認証結果</param>
        /// <returns>認証凍結に寄る強制的なソフト終了有無</returns>
        private bool ConfirmError(ActivationResponseValidationResult ret)
        {
            // Both the message text and the caption come from extension methods on the result
            // value.
            MessageBox.Show(ret.GetDescription(), ret.GetSummary(), MessageBoxButton.OK);
            return true;
        }
        
    }
}
