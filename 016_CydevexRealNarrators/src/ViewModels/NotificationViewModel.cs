/*
 * Turns each entry published by the injected log target into a NotificationItem and exposes it in
 * two ways: LastMessage holds only the newest item, while Messages keeps every item in arrival
 * order. Both subscriptions are registered in one CompositeDisposable, so disposing the view model
 * stops both.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Data;
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Properties;
using Unity;

namespace Cydevex.RealNarrators.ViewModels
{
    internal class NotificationViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private readonly ILogTarget _logTarget;
        private readonly WindowSettings _settings;
        private readonly ILogger _logger;
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public NotificationViewModel(ILogTarget logTarget, WindowSettings settings, ILogger logger)
        {
            this._logTarget = logTarget;
            this._settings = settings;
            this._logger = logger;

            // Subscribes to LogEntry independently of Messages below, so each log entry is
            // converted twice, once for each subscription.
            this.LastMessage = 
                this._logTarget.LogEntry.Select(NotificationItem.ConvertFromLog)
                    .ToReadOnlyReactiveProperty()
                    .AddTo(this.d);


            this.Messages = 
                this._logTarget.LogEntry.Select(NotificationItem.ConvertFromLog)
                    .ToReadOnlyReactiveCollection()
                    .AddTo(this.d);

            // Lets WPF bindings read Messages while items are added from a thread other than the
            // UI thread; WPF locks on this new object whenever it accesses the collection.
            BindingOperations.EnableCollectionSynchronization(this.Messages, new object());
        }

        public NotificationViewModel()
        {
            // The empty source completes without producing a value, so LastMessage keeps the Dummy
            // item passed in as its initial value.
            this.LastMessage = Observable.Empty<NotificationItem>()
                .ToReadOnlyReactiveProperty(NotificationItem.Dummy())
                .AddTo(this.d);

            // Fills Messages with three fixed sample items, so this constructor needs no log
            // target.
            this.Messages = new NotificationItem[]
                {
                    NotificationItem.Dummy(),
                    NotificationItem.Dummy2(),
                    NotificationItem.Dummy(),
                }.ToObservable()
                .ToReadOnlyReactiveCollection()
                .AddTo(this.d);

            BindingOperations.EnableCollectionSynchronization(this.Messages, new object());
        }


        public ReadOnlyReactiveProperty<NotificationItem> LastMessage { get; }

        public ReadOnlyReactiveCollection<NotificationItem> Messages { get; }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #region InotifyPropertyChangedInterfaceMembers
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        public void Dispose() => this.d.Dispose();
    }
}
