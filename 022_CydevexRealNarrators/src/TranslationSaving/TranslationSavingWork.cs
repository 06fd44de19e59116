/*
 * Holds a description and a caller-supplied cancellation source as exclusive work, so cancelling
 * the work signals that source's tokens.
 */
using Cydevex.RealNarrators.Works;
using System.Threading;

namespace Cydevex.RealNarrators.TranslationSaving
{
    internal class TranslationSavingWork : IExclusiveWork
    {
        public TranslationSavingWork(string description, CancellationTokenSource cancellationTokenSource)
        {
            Description = description;
            _cancellationTokenSource = cancellationTokenSource;
        }

        public string Description { get; }

        /// <summary>
        /// Cancellation goes through the source supplied at construction, so operations observing
        /// its token see the request.
        /// </summary>
        public void Cancel() => _cancellationTokenSource.Cancel();

        private readonly CancellationTokenSource _cancellationTokenSource;
    }
}
