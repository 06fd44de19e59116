/*
 * Shows the license activation dialogs. A task dialog lets the user pick online activation, an
 * offline request, an offline response or exit, and the caller then opens the matching modal
 * window. Each Show method builds a view, attaches a new view model as its DataContext, and blocks
 * in ShowDialog until the window closes. ShowOnline and ShowOfflineInput give a new
 * ActivationResult to the view model and return that same object afterwards, so the caller reads
 * whatever the view model left in it.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using Cydevex.RealNarrators.Activation;
using Cydevex.RealNarrators.Activation.Offline;
using Cydevex.RealNarrators.Properties;
using Cydevex.RealNarrators.ViewModels;
using Cydevex.RealNarrators.Views;
using Unity;
using NLog;

namespace Cydevex.RealNarrators.Services
{
    /// <summary>
    /// Result holder shared by a dialog's view model and the caller. Ok keeps the bool default of
    /// false unless something sets it before the dialog closes.
    /// </summary>
    internal class ActivationResult
    {
        public bool Ok { get; set; }
    }

    internal class ActivationDialogService
    {
        private readonly ILogger _logger;

        [InjectionConstructor]
        public ActivationDialogService(IUnityContainer container)
        {
            _logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// ライセンス有効化方法を選択するダイアログを表示します。
        /// </summary>
        /// <returns></returns>
        public ActivationOption ConfirmActivationOption()
        {
            // The command links close the dialog with Ok, Yes, No or Cancel only as tags for the
            // four choices, and this switch turns those tags back into options. The using block
            // disposes the dialog once Show returns.
            using (var dialog = CreateSelectTaskDialog())
            {
                switch (dialog.Show())
                {
                    case TaskDialogResult.Ok:
                        return ActivationOption.Online;

                    case TaskDialogResult.Yes:
                        return ActivationOption.OfflineRequest;

                    case TaskDialogResult.No:
                        return ActivationOption.OfflineResponse;

                    // Any other result maps to Exit. This includes Cancel from the Exit link and
                    // from closing the dialog, which is allowed because the dialog is cancelable.
                    default:
                    case TaskDialogResult.Cancel:
                        return ActivationOption.Exit;
                }
            }
        }

        /// <summary>
        /// Modal: this returns only after the editor window closes, and gives back no result of its
        /// own.
        /// </summary>
        public void ShowUserInfoEdit(ActivationRequest request)
        {
            var view = new ActivationRequestView();
            var vm = new ActivationRequestViewModel(request);
            view.DataContext = vm;
            view.ShowDialog();
        }

        /// <summary>
        /// Returns only after the modal window closes. The view model holds this same
        /// ActivationResult instance, so if it never sets Ok, the caller sees false.
        /// </summary>
        public ActivationResult ShowOnline(ActivationRequest request)
        {
            var result = new ActivationResult();
            var view = new OnlineActivationView();
            var vm = new OnlineActivationViewModel(request, result);
            view.DataContext = vm;
            view.ShowDialog();
            return result;
        }

        public void ShowOfflineRequest(ActivationRequest request)
        {
            var view = new OfflineActivationRequestView();
            // A new OfflineActivationConfig is built on every call, so this method carries no
            // config over between requests.
            var vm = new OfflineActivationRequestViewModel(request, new OfflineActivationConfig());
            view.DataContext = vm;
            view.ShowDialog();
        }

        public ActivationResult ShowOfflineInput()
        {
            // Same pattern as ShowOnline: the view model receives the result object, and the
            // caller reads it after ShowDialog returns.
            var result = new ActivationResult();
            var view = new OfflineActivationInputView();
            var vm = new OfflineActivationInputViewModel(result);
            view.DataContext = vm;
            view.ShowDialog();
            return result;
        }

        private static TaskDialog CreateSelectTaskDialog()
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.ActivationDialogService_SelectTaskDialogCaption;
            dialog.InstructionText = Resources.ActivationDialogService_SelectTaskDialogInstructionText;
            dialog.Text = Resources.ActivationDialogService_SelectTaskDialogText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            // Online is the only default link. Each Click handler closes the dialog with the tag
            // that ConfirmActivationOption maps back to an option.
            var buttonOnline = new TaskDialogCommandLink("Online", Resources.ActivationDialogService_SelectTaskDialogOnlineText);
            buttonOnline.Default = true;
            buttonOnline.Click += (s, e) =>
            {
                dialog.Close(TaskDialogResult.Ok);
            };

            var buttonOfflineRequest = new TaskDialogCommandLink("OfflineRequest", Resources.ActivationDialogService_SelectTaskDialogOfflineRequestText);
            buttonOfflineRequest.Default = false;
            buttonOfflineRequest.Click += (s, e) =>
            {
                dialog.Close(TaskDialogResult.Yes);
            };

            var buttonOfflineResponse = new TaskDialogCommandLink("OfflineResponse", Resources.ActivationDialogService_SelectTaskDialogOfflineResponseText);
            buttonOfflineResponse.Default = false;
            buttonOfflineResponse.Click += (s, e) =>
            {
                dialog.Close(TaskDialogResult.No);
            };

            var buttonExit = new TaskDialogCommandLink("Exit", Resources.ActivationDialogService_SelectTaskDialogExitText);
            buttonExit.Default = false;
            buttonExit.Click += (s, e) =>
            {
                dialog.Close(TaskDialogResult.Cancel);
            };

            dialog.Controls.Add(buttonOnline);
            dialog.Controls.Add(buttonOfflineRequest);
            dialog.Controls.Add(buttonOfflineResponse);
            dialog.Controls.Add(buttonExit);
            return dialog;
        }

        /// <summary>
        /// Builds a two-choice dialog. Continue is the default and closes with Ok; Exit closes with
        /// Cancel, and so does dismissing the dialog, since it is cancelable.
        /// </summary>
        private static TaskDialog CreateContinueOfflineTaskDialog()
        {
            var dialog = new TaskDialog();
            dialog.Cancelable = true;
            dialog.Caption = Resources.ActivationDialogService_ContinueOfflineTaskDialogCaption;
            dialog.InstructionText = Resources.ActivationDialogService_ContinueOfflineTaskDialogInstructionText;
            dialog.Text = Resources.ActivationDialogService_ContinueOfflineTaskDialogText;
            dialog.Icon = TaskDialogStandardIcon.Information;

            var buttonOnline = new TaskDialogCommandLink("Continue", Resources.ActivationDialogService_ContinueOfflineTaskDialogContinueText);
            buttonOnline.Default = true;
            buttonOnline.Click += (s, e) =>
            {
                dialog.Close(TaskDialogResult.Ok);
            };

            var buttonExit = new TaskDialogCommandLink("Exit", Resources.ActivationDialogService_ContinueOfflineTaskDialogExitText);
            buttonExit.Default = false;
            buttonExit.Click += (s, e) =>
            {
                dialog.Close(TaskDialogResult.Cancel);
            };

            dialog.Controls.Add(buttonOnline);
            dialog.Controls.Add(buttonExit);
            return dialog;
        }
    }
}
