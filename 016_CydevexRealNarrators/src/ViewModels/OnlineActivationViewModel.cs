/*
 * Shows an activation request as XML and lets the user start online activation or cancel. Ok calls
 * ActivationService.OnlineActivate and records success or failure in the ActivationResult given to
 * the constructor, and Cancel records failure. Every path that sets the result then asks
 * WindowCloseRequester to close the window.
 */
using System.Reactive.Disposables;
using System.Windows;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Activation;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Services;

namespace Cydevex.RealNarrators.ViewModels
{
    internal class OnlineActivationViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly ActivationRequest _request;
        private readonly ActivationResult _result;

        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();
        private readonly CompositeDisposable d = new CompositeDisposable();

        public OnlineActivationViewModel(ActivationRequest request, ActivationResult result)
        {
            this._request = request;
            this._result = result;

            // RequestData is for display only; OnOk sends the stored request object, not this
            // text.
            this.RequestData = ActivationRequestPrinter.ToXml(request);

            this.Ok = new ReactiveCommand().AddTo(this.d);
            this.Cancel = new ReactiveCommand().AddTo(this.d);

            this.Ok.Subscribe(this.OnOk).AddTo(this.d);
            this.Cancel.Subscribe(this.OnCancel).AddTo(this.d);
        }

        public OnlineActivationViewModel()
        {
            this.RequestData = "リクエストデータ";
        }



        #region BindingMembers

        public string RequestData { get; }

        public ReactiveCommand Ok { get; }
        public ReactiveCommand Cancel { get; }

        #endregion




        #region InotifyPropertyChangedInterfaceMembers
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion


        private void OnOk()
        {
            var result = ActivationService.OnlineActivate(this._request, ProductInfoProvider.GetProductInfo());

            // Any result other than Ok falls through to the error path below.
            if (result == ActivationResponseValidationResult.Ok)
            {
                this._result.Ok = true;
                this.WindowCloseRequester.Request();
                return;
            }

            // ConfirmError returns true in every case, so once the message box is dismissed the
            // result is set to false and the window closes.
            if (this.ConfirmError(result))
            {
                this._result.Ok = false;
                this.WindowCloseRequester.Request();
            }
        }

        private bool ConfirmError(ActivationResponseValidationResult ret)
        {
            // The description becomes the message text and the summary becomes the caption.
            MessageBox.Show(
                ret.GetDescription(),
                ret.GetSummary(),
                MessageBoxButton.OK);

            return true;
        }

        /// <summary>
        /// Cancel writes the same failure value as the error path, without calling the activation
        /// service.
        /// </summary>
        private void OnCancel()
        {
            this._result.Ok = false;
            this.WindowCloseRequester.Request();
        }
    }
}
