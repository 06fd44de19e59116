/*
 * Bundles a slide-show state with its running Task and the CancellationTokenSource that can cancel
 * it, so both are disposed together.
 */
using Cydevex.RealNarrators.PptApp.Playback;
using System;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Presenting.RealTime.Test
{
    class SlideShowProgressTask : IDisposable
    {
        public SlideShowProgressTask(SlideShowState state, Task task, System.Threading.CancellationTokenSource cancellationTokenSource)
        {
            State = state;
            Task = task;
            CancellationTokenSource = cancellationTokenSource;
        }

        public SlideShowState State { get; }

        public Task Task { get; }
        public System.Threading.CancellationTokenSource CancellationTokenSource { get; }

        public void Dispose()
        {
            // Task.Dispose throws InvalidOperationException unless the task has completed, so call
            // Dispose only after it ends.
            Task?.Dispose();
            CancellationTokenSource?.Dispose();
        }
    }
}
