/*
 * Immutable pair of a progress value and a message, passed through every progress sink in this
 * namespace.
 */
using System;

namespace Cydevex.RealNarrators.Notification
{
    public readonly struct ProgressData
    {
        public ProgressData(double progress, string message)
        {
            Progress = progress;
            Message  = message;
        }

        public double Progress { get; }
        public string Message  { get; }
    }
}
