/*
 * Mirrors one RnProgress at a time into bindable Show, Progress and Message properties. Register
 * swaps in a new source and sets Show; each report copies its value and message and logs them, and
 * completion of the source drops the subscription and hides the display.
 */
using System;
using System.Reactive.Disposables;

using NLog;

using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace Cydevex.RealNarrators.Notification
{
    public class ProgressModel : IDisposable
    {
        private readonly ReactivePropertySlim<bool> _show;
        private readonly ReactivePropertySlim<double> _progress;
        private readonly ReactivePropertySlim<string> _message;

        public ProgressModel()
        {
            _show = new ReactivePropertySlim<bool>(false).AddTo(d);
            _progress = new ReactivePropertySlim<double>(0).AddTo(d);
            _message = new ReactivePropertySlim<string>().AddTo(d);
        }

        public IReadOnlyReactiveProperty<bool> Show => _show;
        public IReadOnlyReactiveProperty<double> Progress => _progress;
        public IReadOnlyReactiveProperty<string> Message => _message;
        
        private IDisposable CurrentSubscription { get; set; }
        
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public void Register(RnProgress progress)
        {
            CurrentSubscription?.Dispose(); // もし何か購読していたら、初めから購読しているものを吐く
            
            _show.Value = true;
            CurrentSubscription = progress.Value.Subscribe(OnNext, OnComplete);

        }

        private void OnNext(ProgressData data)
        {
            _logger.Info($"進捗: {data.Progress}, メッセージ: {data.Message}");
            _progress.Value = data.Progress;
            _message.Value = data.Message;
        }

        private void OnComplete()
        {
            // Only the most recently registered source can reach here, because Register disposes
            // the previous subscription before subscribing to a new one.
            CurrentSubscription.Dispose();
            CurrentSubscription = null;

            _show.Value = false;
        }

        readonly CompositeDisposable d = new CompositeDisposable();
        /// <inheritdoc />
        public void Dispose()
        {
            // The subscription is released before the properties held in d, so no late report
            // writes into an already disposed property.
            CurrentSubscription?.Dispose();
            CurrentSubscription = null;
            d?.Dispose();
        }
    }
}
