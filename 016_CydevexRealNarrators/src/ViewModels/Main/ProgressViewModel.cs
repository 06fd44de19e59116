/*
 * The progress panel of the main window: whether it shows, the running work's description, its
 * progress and message, and Abort, which cancels the running work.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Notification;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class ProgressViewModel : IDisposable
    {
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public ProgressViewModel(ProgressModel progressModel, ExclusiveWorkLock workLock)
        {
            // Show, Progress and Message are read-only views of ProgressModel, which
            // MenuViewModel.Run updates through the progress it registers.
            Show = progressModel.Show.ToReadOnlyReactiveProperty().AddTo(d);
            Progress = progressModel.Progress.ToReadOnlyReactiveProperty().AddTo(d);
            Message = progressModel.Message.ToReadOnlyReactiveProperty().AddTo(d);
            // WorkDescription is the lock's own property, passed through as is. It is not added to
            // d, so disposing this view model does not dispose it.
            WorkDescription = workLock.CurrentWorkDescription;
            // Abort is enabled only while OnGoing is true and cancels the running task through the
            // lock. Scheduler.CurrentThread raises enable changes on the thread that pushes
            // OnGoing, not through a UI dispatcher.
            Abort = workLock.OnGoing.ToReactiveCommand(Scheduler.CurrentThread).WithSubscribe(workLock.CancelCurrentTask).AddTo(d);
        }

        public ReadOnlyReactiveProperty<bool> Show { get; }
        public ReadOnlyReactiveProperty<double> Progress { get; }
        public ReadOnlyReactiveProperty<string> Message { get; }
        public ReadOnlyReactiveProperty<string> WorkDescription { get; }
        public ReactiveCommand Abort { get; }

        public void Dispose() => d.Dispose();
    }
}
