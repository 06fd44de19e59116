/*
 * Adapts a delegate to IClosingCanceller and exposes it unchanged through CancelClosing.
 */
using System;

namespace Cydevex.RealNarrators.Behavior
{
    public class DelegateClosingCanceller : IClosingCanceller
    {
        public DelegateClosingCanceller(Func<object, bool> cancelClosing)
        {
            CancelClosing = cancelClosing;
        }

        public Func<object, bool> CancelClosing { get; }
    }
}
