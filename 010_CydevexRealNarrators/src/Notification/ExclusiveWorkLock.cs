/*
 * Tracks at most one running piece of work, stored as a description paired with its cancellation
 * source, and publishes whether work is running and its description as reactive properties.
 * StartProcess claims the slot and hands back a handle whose disposal calls ResetWork with the
 * same pair, which clears the slot only if both values still match. CancelCurrentTask signals the
 * stored source but leaves the slot occupied, so the slot frees only when the handle is disposed.
 * Every read and write of the slot happens under one lock.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;

using NLog;

using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace Cydevex.RealNarrators.Notification
{
    public class ExclusiveWorkLock : IDisposable
    {
        private readonly ILogger _logger;

        public ExclusiveWorkLock(ILogger logger)
        {
            _logger = logger;

            // Field initializers for Work and d run before this constructor body, so both already
            // exist here whatever their textual order in the class.
            OnGoing = Work.Select(x => x != null).ToReadOnlyReactiveProperty(false).AddTo(d);
            NoWork  = Work.Select(x => x == null).ToReadOnlyReactiveProperty(true).AddTo(d);

            // Null while idle, because the null-conditional gives null for an empty slot.
            CurrentWorkDescription = Work.Select(x => x?.Item1).ToReadOnlyReactiveProperty().AddTo(d);
        }
        
        public ReadOnlyReactiveProperty<bool> OnGoing { get; }
        public ReadOnlyReactiveProperty<bool> NoWork { get; }
        public ReadOnlyReactiveProperty<string> CurrentWorkDescription { get; }

        /// <summary>
        /// Null means idle; OnGoing, NoWork and CurrentWorkDescription are all projections of this
        /// one value.
        /// </summary>
        private ReactivePropertySlim<Tuple<string, CancellationTokenSource>> Work { get; } =
            new ReactivePropertySlim<Tuple<string, CancellationTokenSource>>();
        
        private readonly object _thisLock = new object();

        private class Disposable : IDisposable
        {
            private readonly string                               _description;
            private readonly CancellationTokenSource              _tokenSource;
            private readonly Action<string, CancellationTokenSource> _action;

            public Disposable(string description, CancellationTokenSource tokenSource,
                Action<string, CancellationTokenSource> action)
            {
                _description = description;
                _tokenSource = tokenSource;
                _action = action;
            }

            /// <inheritdoc />
            public void Dispose()
            {
                _action.Invoke(_description, _tokenSource);
            }
        }

        private class EmptyDisposable : IDisposable
        {
            /// <inheritdoc />
            public void Dispose()
            {
            }
        }

        public IDisposable StartProcess(string description, CancellationTokenSource tokenSource)
        {
            lock (_thisLock)
            {
                // Throws InvalidOperationException if work is already held; taking _thisLock again
                // inside Check does not deadlock because Monitor locks are re-entrant on the same
                // thread.
                Check();
                if (Work.Value == null)
                {
                    Work.Value = Tuple.Create(description, tokenSource);
                    return new Disposable(description, tokenSource, ResetWork);
                }
                else
                {
                    return new EmptyDisposable();
                }
            }
        }

        public void Check()
        {
            lock (_thisLock)
            {
                if (Work.Value != null)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public void CancelCurrentTask()
        {
            lock (_thisLock)
            {
                if (Work.Value == null)
                {
                    return;
                }

                // Only requests cancellation; Work stays set until ResetWork runs through the
                // handle's disposal.
                Work.Value.Item2.Cancel();
            }
        }

        public void ResetWork(string description, CancellationTokenSource tokenSource)
        {
            lock (_thisLock)
            {
                if (Work.Value == null)
                {
                    throw new InvalidOperationException();
                }

                // The description is compared by string value and the source by reference, so
                // disposing a handle clears the slot only while the slot still holds the pair that
                // handle was made with.
                if (Work.Value.Item1 != description)
                {
                    throw new InvalidOperationException();
                }

                if (Work.Value.Item2 != tokenSource)
                {
                    throw new InvalidOperationException(); 
                }
                
                Work.Value = null;
            }
        }

        private readonly CompositeDisposable d = new CompositeDisposable();

        /// <inheritdoc />
        public void Dispose()
        {
            d.Dispose();
        }
    }
}
