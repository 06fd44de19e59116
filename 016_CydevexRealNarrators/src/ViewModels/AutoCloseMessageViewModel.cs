/*
 * Shows a message whose button label counts down and which raises RequestClose once the given time
 * has passed. A 500 ms ReactiveTimer emits tick counts, and one pipeline turns them into time
 * remaining. ButtonLabel formats that value, and a second subscription raises RequestClose when
 * the pipeline completes. The timer, both properties and the subscription are all added to one
 * CompositeDisposable, so Dispose stops all of them.
 */
using NLog;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Cydevex.RealNarrators.Properties;

namespace Cydevex.RealNarrators.ViewModels
{
    // ReSharper disable once CommentTypo
    /// <summary>
    /// 指定時間後に自動的に閉じるメッセージのViewModel
    /// </summary>
    internal class AutoCloseMessageViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private readonly string _buttonLabel;
        private readonly ReactiveTimer _timer;
        private readonly ILogger _logger;

        private readonly CompositeDisposable _d = new CompositeDisposable();

        [Unity.InjectionConstructor]
        public AutoCloseMessageViewModel(string message, TimeSpan autoClose)
        {
            _logger = NLog.LogManager.GetCurrentClassLogger();

            _buttonLabel = Resources.AutoCloseMessageView_Close;

            _timer = new ReactiveTimer(TimeSpan.FromMilliseconds(500))
                .AddTo(_d);

            // Take(autoClose) is time-based: the sequence completes once autoClose has passed
            // since each subscription, not after a set number of ticks. Tick number c maps to c ×
            // 500 ms elapsed; with autoClose of 5 s, tick 3 gives 1.5 s elapsed and 3.5 s left.
            var countDown = _timer
                .Take(autoClose)
                .Select(c => TimeSpan.FromMilliseconds(_timer.Interval.TotalMilliseconds * c))
                .Select(elapsed => autoClose - elapsed);

            Message = Observable
                .Return(message)
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);

            // The seconds are truncated toward zero, so 3.5 s left shows as 3, and the final half
            // second shows 0.
            ButtonLabel = countDown
                .Select(x =>
                    string.Format(Resources.AutoCloseMessageView_CloseAfter, _buttonLabel, (int)x.TotalSeconds))
                .ToReadOnlyReactiveProperty()
                .AddTo(_d);

            // The completion of this subscription, not of the label, drives OnCompleted and so
            // RequestClose. Disposing before autoClose has passed unsubscribes it, so the event is
            // not raised.
            countDown.Subscribe(OnNext, OnCompleted)
                .AddTo(_d);

            // The timer starts only after both subscriptions exist, so neither of them misses an
            // early tick.
            _timer.Start();
        }

        /// <summary>
        /// Builds fixed resource texts and no timer, so no countdown runs and Dispose only releases
        /// the two properties.
        /// </summary>
        public AutoCloseMessageViewModel()
        {
            Message = Observable
                .Return(Resources.AutoCloseMessageView_Message)
                .ToReadOnlyReactiveProperty(Resources.AutoCloseMessageView_Message)
                .AddTo(_d);

            ButtonLabel = Observable
                .Return(Resources.AutoCloseMessageView_Close)
                .ToReadOnlyReactiveProperty(Resources.AutoCloseMessageView_Close)
                .AddTo(_d);
        }

        public ReadOnlyReactiveProperty<string> Message { get; }

        public ReadOnlyReactiveProperty<string> ButtonLabel { get; }

        public void Dispose()
        {
            _d?.Dispose();
        }

        public event EventHandler RequestClose;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnRequestClose()
        {
            RequestClose?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private void OnNext(TimeSpan rest)
        {
        }

        private void OnCompleted()
        {
            OnRequestClose();
        }
    }
}
