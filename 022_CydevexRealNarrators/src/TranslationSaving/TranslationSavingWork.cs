using Cydevex.RealNarrators.Works;
using System.Threading;

namespace Cydevex.RealNarrators.TranslationSaving
{
    internal class TranslationSavingWork : IExclusiveWork
    {
        public TranslationSavingWork(string description, CancellationTokenSource s)
        {
            Description = description;
            this.s = s;
        }

        public string Description { get; }

        public void Cancel() => s.Cancel();

        private readonly CancellationTokenSource s;
    }
}
