/*
 * Turns an action into an IDisposable that runs the action once, on the first explicit Dispose.
 */
using System;

namespace Cydevex.RealNarrators
{
    public class DelegateDisposable : IDisposable
    {
        private readonly Action _action;
        private bool _disposedValue;

        public DelegateDisposable(Action action)
        {
            _action = action;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // The finalizer passes false, so the action never runs during finalization and the
                // object is only marked disposed.
                if (disposing) _action.Invoke();

                _disposedValue = true;
            }
        }

        ~DelegateDisposable()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
