/*
 * Declares a contract exposing a read-only observable stream of LogEntry values that callers can
 * subscribe to.
 */
using System;

namespace Cydevex.RealNarrators
{
    public interface ILogTarget
    {
        IObservable<LogEntry> LogEntry { get; }
    }
}
