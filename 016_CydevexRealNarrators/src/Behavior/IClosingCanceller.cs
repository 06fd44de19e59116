/*
 * Declares a contract exposing a read-only delegate that maps any object to a bool.
 */
using System;

namespace Cydevex.RealNarrators.Behavior
{
    public interface IClosingCanceller
    {
        Func<object, bool> CancelClosing { get; }
    }
}
