/*
 * Progress sink that stores each report in a reactive property, so observers such as ProgressModel
 * see reports as they arrive; disposing it disposes that property.
 */
using System;

using Reactive.Bindings;

using IReadOnlyReactiveProperty = Reactive.Bindings.IReadOnlyReactiveProperty<Cydevex.RealNarrators.Notification.ProgressData>;

namespace Cydevex.RealNarrators.Notification
{
    public class RnProgress : IProgress<ProgressData>, IDisposable
    {
        public RnProgress()
        {
            _value = new ReactivePropertySlim<ProgressData>();
        }

        private readonly ReactivePropertySlim<ProgressData> _value;
        public IReadOnlyReactiveProperty Value => _value;
        

        /// <inheritdoc />
        public void Dispose()
        {
            _value.Dispose();
        }

        /// <inheritdoc />
        public void Report(ProgressData value)
        {
            _value.Value = value;
        }
    }
}
