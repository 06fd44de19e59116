/*
 * Gathers seven contact fields for an activation request in a dialog, and writes them to the
 * injected ActivationRequest when the window closes. Validation errors on the fields decide
 * whether Ok can run. Ok and Cancel both set the _continue flag and then ask the window to close.
 * Closing then runs through ClosingCancel, which reads that flag to choose the outcome. The flag
 * must be set before the close request, because ClosingCancel reads it during closing. The
 * parameterless constructor only fills fixed sample texts, with no validation, commands or
 * request.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Activation;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Extensions;
using Cydevex.RealNarrators.Properties;
using NLog;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using Unity;

namespace Cydevex.RealNarrators.ViewModels {
    class ActivationRequestViewModel : IDisposable {
        readonly ActivationRequest _request;
        readonly ILogger _logger;
        public  WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();
        /// <summary>
        /// Becomes true only in OnOk and false only in OnCancel. Any other close leaves the last
        /// value, which starts false.
        /// </summary>
        bool _continue;


        readonly CompositeDisposable d = new CompositeDisposable();
        /// <summary>
        /// Marks this as the constructor Unity uses, not the parameterless one.
        /// </summary>
        [InjectionConstructor]
        public ActivationRequestViewModel(ActivationRequest request) {
            _request = request;
            _logger = LogManager.GetCurrentClassLogger();

            // Each field is an error while CheckEmpty returns a message, and error state feeds the
            // Ok command below.
            Name = new ReactiveProperty<string>()
                .SetValidateNotifyError(x => CheckEmpty(x))
                .AddTo(d);

            OrgName = new ReactiveProperty<string>()
                .SetValidateNotifyError(x => CheckEmpty(x))
                .AddTo(d);

            DivisionName = new ReactiveProperty<string>()
                .SetValidateNotifyError(x => CheckEmpty(x))
                .AddTo(d);

            Address = new ReactiveProperty<string>()
                .SetValidateNotifyError(x => CheckEmpty(x))
                .AddTo(d);

            Tel = new ReactiveProperty<string>()
                .SetValidateNotifyError(x => CheckEmpty(x))
                .AddTo(d);

            // Mail differs from the other fields only in its error message. The shown check tests
            // for blank text and does no address-format test.
            Mail = new ReactiveProperty<string>()
                .SetValidateNotifyError(x => CheckMail(x))
                .AddTo(d);

            Shop = new ReactiveProperty<string>()
                .SetValidateNotifyError(x => CheckEmpty(x))
                .AddTo(d);

            // CombineLatestValuesAreAllFalse lets Ok execute only when the latest HasErrors of all
            // seven fields is false. One field in error, such as a blank Tel, disables it.
            Ok = new[]{
                Name.ObserveHasErrors
                ,OrgName.ObserveHasErrors
                ,DivisionName.ObserveHasErrors
                ,Address.ObserveHasErrors
                ,Tel.ObserveHasErrors
                ,Mail.ObserveHasErrors
                ,Shop.ObserveHasErrors
            }.CombineLatestValuesAreAllFalse()
            .ToReactiveCommand()
            .AddTo(d);

            Cancel = new ReactiveCommand()
                .AddTo(d);

            Ok.Subscribe(OnOk)
                .AddTo(d);

            Cancel.Subscribe(OnCancel)
                .AddTo(d);

            // The window's closing logic is delegated to ClosingCancel.
            ClosingCanceller = new DelegateClosingCanceller(ClosingCancel);
        }

  


        /// <summary>
        /// Ok, Cancel, ClosingCanceller and _request stay null here, so this instance can only show
        /// the sample values.
        /// </summary>
        public ActivationRequestViewModel() {
            _logger = LogManager.GetCurrentClassLogger();

            Name = new ReactiveProperty<string>("名前", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe)
                .AddTo(d);
            OrgName = new ReactiveProperty<string>("会社名", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe)
                .AddTo(d);
            DivisionName = new ReactiveProperty<string>("部署名", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe)
                .AddTo(d);
            Address = new ReactiveProperty<string>("住所", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe)
                .AddTo(d);
            Tel = new ReactiveProperty<string>("電話番号", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe)
                .AddTo(d);
            Mail = new ReactiveProperty<string>("メール", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe)
                .AddTo(d);
            Shop = new ReactiveProperty<string>("店", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe)
                .AddTo(d);
        }

        public ReactiveProperty<string> Name { get; }
        public ReactiveProperty<string> OrgName { get; }
        public ReactiveProperty<string> DivisionName { get; }
        public ReactiveProperty<string> Address { get; }
        public ReactiveProperty<string> Tel { get; }
        public ReactiveProperty<string> Mail { get; }
        public ReactiveProperty<string> Shop { get; }
        public ReactiveCommand Ok { get; }
        public ReactiveCommand Cancel { get; }
        public DelegateClosingCanceller ClosingCanceller { get; }

        public void Dispose() {
            d.Dispose();
        }

        /// <summary>
        /// Returns false in the two cases that settle UserInfo, and true only when the user answers
        /// No to the confirmation prompt.
        /// </summary>
        private bool ClosingCancel(object arg) {
            if (_continue) {
                // Values are copied at closing time, so later edits to the properties do not reach
                // the request.
                _request.UserInfo = new UserInfo {
                    Address = Address.Value,
                    Mail=Mail.Value,
                    OrgName=OrgName.Value,
                    DivisionName=DivisionName.Value,
                    Name=Name.Value,
                    Shop=Shop.Value,
                    Tel=Tel.Value
                };
                return false;
            }

            // Reached after Cancel or any close that did not come from Ok.
            if (MessageBox.Show(Resources.ActivationRequestView_ClosingCancelMessage, Resources.ActivationRequestView_ClosingCancelCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                // Cleared to null so that the request carries no user details after the user
                // confirms leaving.
                _request.UserInfo = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returning null means no error, and a non-null string becomes the field's error message.
        /// </summary>
        private string CheckEmpty(string value) {
            if (value.IsNullOrWhiteSpace())
                return Resources.ActivationRequestView_CheckEmpty;
            return null;
        }

        private string CheckMail(string value) {
            if (value.IsNullOrWhiteSpace())
                return Resources.ActivationRequestView_CheckMail;
            return null;
        }



        /// <summary>
        /// The flag is set before the request so that ClosingCancel, which runs during the close,
        /// takes the branch that copies the fields.
        /// </summary>
        private void OnOk() {
            _continue = true;
            WindowCloseRequester.Request();
        }

        /// <summary>
        /// The flag is reset to false so that a cancel after an earlier Ok still goes through the
        /// confirmation prompt.
        /// </summary>
        private void OnCancel() {
            _continue = false;
            WindowCloseRequester.Request();
        }


    }
}
