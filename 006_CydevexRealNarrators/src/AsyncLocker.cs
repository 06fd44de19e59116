/*
 * Serializes work through a single-slot semaphore that blocking and awaiting callers can both
 * take, and that the owning thread can take again without blocking. GetLock and GetLockAsync
 * return a disposable handle. Disposing the first handle a thread obtained clears CurrentLocking
 * and releases the semaphore, while nested handles do nothing. Only GetLock records the thread;
 * a lock taken with GetLockAsync belongs to no thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators
{
    public class AsyncLocker : IDisposable
    {
        private readonly object _o = new object();
        private readonly SemaphoreSlim _semaphoreSlim;
        private bool disposedValue;

        public AsyncLocker()
        {
            _semaphoreSlim = new SemaphoreSlim(1, 1);
        }

        public Thread CurrentLocking { get; private set; }

        public void Dispose()
        {
            Dispose(true);
        }

        public IDisposable GetLock()
        {
            var currentThread = Thread.CurrentThread;
            // A thread that already holds the lock gets a handle with an empty action, so nested
            // calls neither wait on the semaphore nor release it early.
            if (currentThread.Equals(CurrentLocking)) return new Disposer(() => { });

            _semaphoreSlim.Wait();
            CurrentLocking = currentThread;
            return new Disposer(Release);
        }

        public async Task<IDisposable> GetLockAsync()
        {
            var thread = Thread.CurrentThread;
            if (thread.Equals(CurrentLocking)) return new Disposer(() => { });

            // An awaited hold has no owning thread: its continuations can run on any pool thread,
            // and other work can run on this one, so CurrentLocking is left empty.
            await _semaphoreSlim.WaitAsync();
            return new Disposer(Release);
        }

        public void Release()
        {
            // Cleared before the release, so a waiter that takes the lock keeps its own entry.
            CurrentLocking = null;
            _semaphoreSlim.Release();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing) _semaphoreSlim.Dispose();

                disposedValue = true;
            }
        }

        /// <summary>
        /// Runs its action at most once, however often Dispose is called.
        /// </summary>
        private class Disposer : IDisposable
        {
            private readonly Action _action;
            private bool _disposedValue;

            public Disposer(Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                Dispose(true);
            }

            private void Dispose(bool disposing)
            {
                if (!_disposedValue)
                {
                    if (disposing) _action?.Invoke();

                    _disposedValue = true;
                }
            }
        }
    }
}
