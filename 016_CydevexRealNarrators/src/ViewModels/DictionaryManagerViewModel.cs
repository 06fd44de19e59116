/*
 * Coordinates a dictionary editing window. A search word is pushed to every sub view model as a
 * filter. Ok saves the shared DictionaryDbContext and closes, while Cancel closes without saving.
 * Closing with unsaved tracked changes asks for confirmation first, and Ok and Cancel are disabled
 * while the BusyNotifier reports work in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Notifiers;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.ViewModels.Dictionary;
using Unity;

namespace Cydevex.RealNarrators.ViewModels
{
    class DictionaryManagerViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly DictionaryDbContext _context;
        private readonly CompositeDisposable d = new CompositeDisposable();

        public ReactiveProperty<string> SearchWord { get; }

        public ReactiveCommand<string> Search { get; }

        public BusyNotifier BusyNotifier { get; }

        public IReadOnlyList<IDictionaryManagerSubViewModel> SubVms { get; }

        public ReactiveProperty<IDictionaryManagerSubViewModel> SelectedSubVm { get; }


        public WindowCloseRequester WindowCloseRequester { get; } = new WindowCloseRequester();

        public DelegateClosingCanceller ClosingCanceller { get; }


        public ReactiveCommand Ok { get; }

        public ReactiveCommand Cancel { get; }




        [InjectionConstructor]
        public DictionaryManagerViewModel(BusyNotifier busyNotifier, DictionaryDbContext context , IReadOnlyList<IDictionaryManagerSubViewModel> subVms)
        {
            this._context = context;
            SearchWord = new ReactiveProperty<string>("").AddTo(d);

            this.BusyNotifier = busyNotifier;
            this.SubVms = subVms;
            // Preselects the first sub view model; with an empty list it starts as null.
            this.SelectedSubVm = new ReactiveProperty<IDictionaryManagerSubViewModel>(subVms.FirstOrDefault()).AddTo(d);

            Search = new ReactiveCommand<string>().AddTo(d);

            Search.Subscribe(OnSearch).AddTo(d);

            ClosingCanceller = new DelegateClosingCanceller(CancelClosing);

            // BusyNotifier yields true while busy, so negating it enables Ok and Cancel only when
            // idle.
            Ok = BusyNotifier.Select(x => !x).ToReactiveCommand().AddTo(d);

            Cancel = BusyNotifier.Select(x => !x).ToReactiveCommand().AddTo(d);

            Ok
                .Subscribe(OnOk)
                .AddTo(d);
            Cancel
                .Subscribe(OnCancel)
                .AddTo(d);
        }

        //デザイン用
        public DictionaryManagerViewModel()
        {
            // Design-time instance with an empty sub view model list; commands, BusyNotifier and
            // the context stay null.
            SearchWord = new ReactiveProperty<string>("").AddTo(d);

            this.SubVms = new List<IDictionaryManagerSubViewModel>(); 
            this.SelectedSubVm = new ReactiveProperty<IDictionaryManagerSubViewModel>().AddTo(d);
             
            
        }

        public void Dispose()
        {
            d.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns true to cancel the close. With no tracked changes the window closes silently;
        /// otherwise a Yes/No box appears and only Yes lets it close. After OnOk has saved,
        /// HasChanges is false, so that path closes without a prompt.
        /// </summary>
        private bool CancelClosing(object arg)
        {
            if (!_context.ChangeTracker.HasChanges())
            {
                return false;
            }
            const string message = "保存せずにウィンドウを閉じた場合、辞書に対する変更が反映されません。ウィンドウを閉じますか?";
            const string dialogName = "辞書ウィンドウクローズ確認";
            return !(MessageBox.Show(message, dialogName, MessageBoxButton.YesNo) == MessageBoxResult.Yes);

        }

        /// <summary>
        /// Saves before requesting close; if SaveChanges throws, the close request is never made
        /// and the window stays open.
        /// </summary>
        private void OnOk()
        {
            _context.SaveChanges();
            this.WindowCloseRequester.Request();
        }

        /// <summary>
        /// Requests close without saving; this passes through CancelClosing and so prompts when
        /// changes are pending.
        /// </summary>
        private void OnCancel()
        {
            this.WindowCloseRequester.Request();
        }

        /// <summary>
        /// Every sub view model receives the same text, including an empty string; how it filters
        /// is left to each UpdateFilter.
        /// </summary>
        private void OnSearch(string text)
        {
            foreach (var subVm in SubVms)
            {
                subVm.UpdateFilter(text);
            }
        }
    }
}
